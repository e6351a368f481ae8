using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景中普通对话NPC的管理，关卡加载后初始化它们的点击对话
/// </summary>
public class ChatElementMananger : MonoBehaviour
{
    [InspectorLabelChange("普通对话NPC", true)]
    public List<ChatElement> chatElements = new List<ChatElement>();

    public void InitElememt()
    {
        // Each NPC's click is bound to its own chatStr.
        for (int i = 0; i < chatElements.Count; i++)
            chatElements[i].Init_Chat();
    }
}
