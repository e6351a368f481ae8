/*
 * Exposes the element's click chat as a public ShowChat method.
 */
using UnityEngine;
using DG.Tweening;
using DG.DemiLib;

public class ChatElement_FHD_FHGZ : ChatElement
{
    public void ShowChat()
    {
        OnClickChat();
    }
}
