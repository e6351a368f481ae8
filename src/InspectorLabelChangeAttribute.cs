/*
 * PropertyAttribute that carries a label text and an editable flag; both the constructor's flag
 * and the field default to true.
 */
using UnityEngine;

/// <summary>
/// 这个是给“Inspector面板进行展示字段”添加备注显示
/// 属性字段名称，显示名称
/// </summary>
public class InspectorLabelChangeAttribute : PropertyAttribute
{
    public string texValue;
    public bool isCanChanege=true;
    public InspectorLabelChangeAttribute(string value,bool iscanChange=true)
    {
        this.texValue = value;
        this.isCanChanege = iscanChange;
    }
}
