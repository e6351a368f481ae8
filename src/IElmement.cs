/*
 * Gives scene elements lazy access to their ElementContent. A direct child named "content" is
 * tried first; otherwise the first ElementContent anywhere below is used, inactive ones included.
 */
using UnityEngine;

/// <summary>
/// 场景元素基类：本物体为主物体，其子物体 content 上挂可点击的 ElementContent
/// </summary>
public class IElmement : MonoBehaviour
{
    public GameObject MainObj
    {
        get { return gameObject; }
    }

    private ElementContent elementContent;
    public ElementContent ElementContent
    {
        get
        {
            // Only a found component is cached, so the search repeats on each access while none
            // exists.
            if (elementContent == null)
            {
                Transform content = MainObj.transform.Find("content");
                elementContent = content != null ? content.GetComponent<ElementContent>() : GetComponentInChildren<ElementContent>(true);
            }
            return elementContent;
        }
    }
}
