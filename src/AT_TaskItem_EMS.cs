/*
 * Extends the task item so its chat bubble carries a colour type and can be opened from outside
 * through ClickChat, which the issue tasks call after their own click handling.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//为TaskItem_EMS添加新方法
public class AT_TaskItem_EMS : AT_TaskItem
{
    private int _colorType;
    protected override void OnClickChat()
    {
        // isShowingChat blocks a second bubble until the shown one's callback clears it, and an
        // empty chatStr shows nothing.
        if (isShowingChat)
        {
            return;
        }
        if (string.IsNullOrEmpty(chatStr))
        {
            return;
        }
        isShowingChat = true;
        if (isChatFollowTarget)
        {
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => {
                isShowingChat = false;
            }, ChatPos, strLimit, _colorType);
        }
        else
        {
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => {
                isShowingChat = false;
            }, null, strLimit, _colorType);
        }
    }

    public virtual void ClickChat()
    {
        OnClickChat();
    }

    public void SetColorType(int val)
    {
        _colorType = val;
    }
}
