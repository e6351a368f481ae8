/*
 * Extends AT_TaskItem with a settable chat string and color type for its bubble, and a link to an
 * AT_BaseTask_MGW_NMG whose CheckResult it forwards to. OnClickChat shows one auto-recycling
 * bubble at a time and skips empty text.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using DG.Tweening;

public class AT_TaskItem_NMG : AT_TaskItem
{
    /// <summary>
    /// Assigned by InitData; CheckResult needs it set first.
    /// </summary>
    private AT_BaseTask_MGW_NMG taskComp;

    private int _colorType;

    public void InitData(AT_BaseTask_MGW_NMG comp) {
        taskComp = comp;
    }

    public void CheckResult() {
        taskComp.CheckResult();
    }

    protected override void OnClickChat()
    {
        // isShowingChat stays set until the bubble's callback clears it, so clicks in between are
        // ignored.
        if (isShowingChat)
        {
            return;
        }
        if (string.IsNullOrEmpty(chatStr))
        {
            return;
        }
        isShowingChat = true;
        // When following, ChatPos is passed as the target so the bubble tracks it; otherwise null
        // is passed.
        if (isChatFollowTarget)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, delegate
            {
                isShowingChat = false;
            }, ChatPos, strLimit, _colorType, chatOffset);
            return;
        }
        MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, delegate
        {
            isShowingChat = false;
        }, null, strLimit, _colorType, chatOffset);
    }

    public virtual void ClickChat()
    {
        OnClickChat();
    }

    public void SetColorType(int val) {
        _colorType = val;
    }

    public void InitStr(string str) {
        chatStr = str;
    }
}
