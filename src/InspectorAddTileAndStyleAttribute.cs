/*
 * PropertyAttribute that stores a title name and an optional color string, which defaults to
 * empty.
 */
using UnityEngine;

public class InspectorAddTileAndStyleAttribute : PropertyAttribute
{
    public string titleName;
    public string titleColor;

    public InspectorAddTileAndStyleAttribute(string titleName,string titleColor="")
    {
        this.titleName = titleName;
        this.titleColor = titleColor;
    }
}
