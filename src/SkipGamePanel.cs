using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 带跳过按钮的玩法面板：任务进行中打开时显示跳过按钮，看完广告跳过玩法
/// </summary>
public abstract class SkipGamePanel : BaseGamePanel
{
    public Button skipButton;

    /// <summary>
    /// 面板所属的任务（广告ID取其 achievementID）
    /// </summary>
    protected abstract ATTask SkipTask { get; }

    /// <summary>
    /// 任务是否进行中
    /// </summary>
    protected abstract bool IsTaskTrigger { get; }

    /// <summary>
    /// 看完广告后跳过玩法
    /// </summary>
    protected abstract void SkipGame();

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        if (IsTaskTrigger)
        {
            HCUtils.TimeTween(0.35f, null, () => { HCUtils.Show(skipButton.gameObject); });
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    public void OnClickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(SkipTask.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            HCUtils.Hide(skipButton.gameObject);
            SkipGame();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }
}
