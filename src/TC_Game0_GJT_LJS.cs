using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MDC 任务的玩法面板(GameTC0)：任务接取后开始，任务进行中显示跳过按钮，看完广告直接完成任务
/// </summary>
public class TC_Game0_GJT_LJS : BaseGamePanel
{
    public Button skipButton;
    public AT_IssueTask_MDC_LJS aT_IssueTask_MDC_LJS;

    public void StartGame()
    {
        HCUtils.Show(skipButton.gameObject);
    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        if (aT_IssueTask_MDC_LJS.isTrrggerTask)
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
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_MDC_LJS.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            HCUtils.Hide(skipButton.gameObject);
            for (int i = 0; i < aT_IssueTask_MDC_LJS.ATelements.Count; i++)
            {
                aT_IssueTask_MDC_LJS.ATelements[i].ElementContent.SetBoxState(false);
            }
            aT_IssueTask_MDC_LJS.CompleteTask(Vector3.zero);
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }
}
