/*
 * A task item whose click chat is shown in a colour set from outside through ChangeClickChatColor.
 * The active task uses this to highlight the element the player should click next.
 */
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using UnityEngine.UI;

public class AT_TaskItem_HH_LJS : AT_TaskItem
{
    private int colorIndex = 0;
    protected override void OnClickChat()
    {
        // A second chat cannot start while one is shown, and nothing is shown for an empty string.
        if (isShowingChat) return;
        if (string.IsNullOrEmpty(chatStr)) return;
        isShowingChat = true;
        // When following is enabled, ChatPos is passed as the target to follow. Otherwise null is
        // passed and the chat stays where it opened.
        if (isChatFollowTarget)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => { isShowingChat = false; }, ChatPos, strLimit, colorIndex, ChatOffset.mid);
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => { isShowingChat = false; }, null, strLimit, colorIndex, ChatOffset.mid);
        }
    }

    public void ChangeClickChatColor(int index = 0) 
    {
        colorIndex = index;
    }
}
