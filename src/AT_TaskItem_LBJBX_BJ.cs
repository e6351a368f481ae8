/*
 * A task item whose click bubble is drawn with a colour index chosen by the chain task. The bubble
 * shows only when no bubble is already showing and the text is not empty. It recycles itself and
 * clears the showing flag when done.
 */
using UnityEngine;

//老北京布鞋任务-可变色气泡的道具
public class AT_TaskItem_LBJBX_BJ : AT_TaskItem
{
    private int colorIndex;

    protected override void OnClickChat()
    {
        if (isShowingChat)
            return;

        if (string.IsNullOrEmpty(chatStr))
            return;

        isShowingChat = true;
        Transform followTarget = isChatFollowTarget ? ChatPos : null;
        // The bubble follows ChatPos only when isChatFollowTarget is set. Otherwise it stays at
        // the position where it opened.
        LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => isShowingChat = false, followTarget, strLimit, colorIndex, ChatOffset.mid);
    }

    /// <summary>
    /// The index is only stored here and takes effect on the next bubble. The chain task uses 1
    /// while an item is active and 0 once the chain is done.
    /// </summary>
    public void ChangeClickChatColor(int index = 0)
    {
        colorIndex = index;
    }
}
