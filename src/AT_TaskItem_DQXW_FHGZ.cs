/*
 * Shows an item's click chat centred over it, passing ChatPos as a follow target only when
 * isChatFollowTarget is set, with a colour index other code can set; ShowChat triggers the same
 * chat without a tap.
 */
using UnityEngine;
using DG.Tweening;
using DG.DemiLib;

public class AT_TaskItem_DQXW_FHGZ : AT_TaskItem
{
    protected override void OnClickChat()
    {
        if (isShowingChat)
        {
            return;
        }
        if (string.IsNullOrEmpty(chatStr))
        {
            return;
        }
        // The flag is cleared by the recycle callback, so repeat taps are ignored until the chat
        // closes.
        isShowingChat = true;
        if (isChatFollowTarget)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => {
                isShowingChat = false;
            }, ChatPos, strLimit, colorIndex, ChatOffset.mid);
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => {
                isShowingChat = false;
            }, null, strLimit, colorIndex, ChatOffset.mid);
        }
    }

    private int colorIndex;
    public void ChangeClickChatColor(int index = 0)
    {
        colorIndex = index;
    }

    public void ShowChat()
    {
        OnClickChat();
    }
}
