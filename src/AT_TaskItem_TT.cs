/*
 * Exposes the protected OnClickChat so task scripts can make an item speak from code.
 */
using UnityEngine;

public class AT_TaskItem_TT : AT_TaskItem
{
    public void ShowChat()
    {
        OnClickChat();
    }
}
