/*
 * Game panel whose skip button appears 0.35 seconds after opening, only while the linked issue
 * task is triggered. Tapping it plays an ad; a successful view hides the button and calls Skip on
 * the task, and a failed one only logs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TC_Game0_CG_FHGZ : BaseGamePanel
{
    public Button skipButton;
    public AT_IssueTask_CJZT_FHGZ aT_IssueTask_CJZT_FHGZ;

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);

        if (aT_IssueTask_CJZT_FHGZ.isTriggerTask)
        {
            HCUtils.TimeTween(0.35f, null, () => {
                HCUtils.Show(skipButton.gameObject);
            });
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

    void SeeAd()
    {
        // The ad is tagged with an absolute ID built from the task's achievement ID and the
        // current level ID.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_CJZT_FHGZ.achievementID,
            MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    void SeeAdCallBack(bool f)
    {
        if (f)
        {
            SkipGame();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }


    public void OnClickSkipButton()
    {
        SeeAd();
    }

    void SkipGame()
    {
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
        aT_IssueTask_CJZT_FHGZ.Skip();
    }

}
