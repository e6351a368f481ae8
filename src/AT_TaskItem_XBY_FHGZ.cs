/*
 * Lets other code trigger the item's click chat through OpenAction.
 */
using UnityEngine;
using DG.Tweening;
using DG.DemiLib;

public class AT_TaskItem_XBY_FHGZ : AT_TaskItem
{
    public void OpenAction()
    {
        OnClickChat();
    }
}
