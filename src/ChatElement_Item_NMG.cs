/*
 * Initializes its chat on Start by calling Init_Chat with the default arguments, which go straight
 * to ChatElement.
 */
using UnityEngine;
using DG.Tweening;

public class ChatElement_Item_NMG : ChatElement
{
    private void Start()
    {
        Init_Chat();
    }

    public override void Init_Chat(bool setChatstr = false, string _chatStr = "")
    {
        base.Init_Chat(setChatstr, _chatStr);
    }
}
