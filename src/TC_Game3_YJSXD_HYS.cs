using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 点绿灯玩法面板：任务进行中打开时显示跳过按钮，看完广告跳过玩法
/// </summary>
public class TC_Game3_YJSXD_HYS : BaseGamePanel
{
    public Button skipButton;
    public AT_IssueTask_YJSXD_HYS aT_IssueTask_YJSXD_HYS;

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        if (aT_IssueTask_YJSXD_HYS.isTrigger)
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
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_YJSXD_HYS.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            HCUtils.Hide(skipButton.gameObject);
            aT_IssueTask_YJSXD_HYS.Skip();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }
}
