/*
 * Chat element with a public ShowChat that runs the base click chat from code.
 */
using DG.Tweening;
using UnityEngine;

public class ChatElement_TT : ChatElement
{
    protected override void OnClickChat()
    {
        base.OnClickChat();
    }

    public void ShowChat()
    {
        OnClickChat();
    }
}
