/*
 * Runs a five-bell sequence minigame. After ActiveBtns enables the buttons, each click plays that
 * bell's clip, wiggles it and records its number. The fifth click locks the buttons and checks the
 * order, and the only accepted order is bell 0 through bell 4. Any other order shows the failure
 * windows, with a retry that clears the record or a manual task failure, and a rewarded ad can
 * skip straight to task completion.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class TC_Game2_L2_BELVEVO : BaseGamePanel
{
    public AT_IssueTask_RCZB_BELVEVO aT_IssueTask_RCZB_BELVEVO;

    public Button[] btns;
    /// <summary>
    /// Clicked bell numbers in click order, allocated by ActiveBtns with one slot per button; index
    /// is the next slot to fill.
    /// </summary>
    int[] count;
    int index;

    [Space(10)]
    string[] audioClipNames = { "Audio_BianZhong1_BELVEVO", "Audio_BianZhong2_BELVEVO", "Audio_BianZhong3_BELVEVO", "Audio_BianZhong4_BELVEVO", "Audio_BianZhong5_BELVEVO" };

    public AT_ClickDoor13_BELVEVO aT_ClickDoor13_BELVEVO;

    public Button skipButton;

    public override void CloseWindow()
    {
        if (obj_Close != null)
        {
            obj_Close.Hide();
        }
        main.transform.DOScale(0, 0.35f).SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                zhezhao.Hide();
                main.Hide();
                closeAc?.Invoke();
                LevelSceneMananger.Instance.CloseGamePanel();
                // The sibling panels store 1 and 3 here after their own close.
                aT_ClickDoor13_BELVEVO.openIndex = 2;
            });
        if (skipButton.gameObject.activeSelf)
        { skipButton.gameObject.Hide(); }
    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        // The skip button appears only once task trigger 1 is set.
        if (aT_IssueTask_RCZB_BELVEVO.isTrigger[1])
        {
            HCUtils.TimeTween(0.35f, null, () => { skipButton.gameObject.Show(); });
        }
    }


    /// <summary>
    /// Must run before the first ClickBtn, since that call writes into count.
    /// </summary>
    public void ActiveBtns()
    {
        count = new int[btns.Length];

        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = true;
        }
    }

    public void ClickBtn(int number)
    {
        LevelSceneMananger.Instance.PlayLevelAudio(audioClipNames[number]);
        // Records the bell in the current slot and then advances; a repeated bell takes another
        // slot.
        count[index++] = number;
        // Rotates to 20 degrees and back once (two yoyo loops) as click feedback.
        btns[number].transform.DOLocalRotate(new Vector3(0, 0, 20), 0.5f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutQuad);
        // The check runs on exactly the fifth click, and the buttons are disabled first so that no
        // sixth entry is written.
        if (index == 5)
        {
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].enabled = false;
            }
            IsGameOver();
        }
    }

    void IsGameOver()
    {
        // Each slot must hold its own position. The order 0,1,2,3,4 passes, while 0,1,3,2,4 fails
        // at slot 2 and returns right after scheduling the failure window.
        for (int i = 0; i < count.Length; i++)
        {
            if (count[i] != i)
            {
                if (skipButton.gameObject.activeSelf)
                { skipButton.gameObject.Hide(); }
                HCUtils.TimeTween(1, null, () =>
                {
                    LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "点错了没关系，再试一次吧！");
                    }, "仔细看看小姐姐说的话哦");
                });
                return;
            }
        }
        if (skipButton.gameObject.activeSelf)
        { skipButton.gameObject.Hide(); }
        obj_Close.Hide();
        aT_IssueTask_RCZB_BELVEVO.CompleteTask(Vector3.zero);
    }

    void GameAgain()
    {
        // Clears the record and rewinds to slot 0 before re-enabling the buttons.
        index = 0;
        for (int i = 0; i < count.Length; i++)
        {
            btns[i].enabled = true;
            count[i] = 0;
        }
        skipButton.gameObject.Show();
    }

    void CloseGame()
    {
        aT_IssueTask_RCZB_BELVEVO.TaskManualFail();
    }

    public void Z_MoveLevel(int index)
    {
        aT_IssueTask_RCZB_BELVEVO.finishElement.Hide();
        aT_IssueTask_RCZB_BELVEVO.finishElement.ElementContent.SetL_ClickAction(aT_IssueTask_RCZB_BELVEVO.TaskGot);
        aT_IssueTask_RCZB_BELVEVO.finishElement.transform.SetLocalPositionZ(-5);
        aT_IssueTask_RCZB_BELVEVO.ChangeATElementState(false);
        aT_IssueTask_RCZB_BELVEVO.triggerEle_BELVEVO[gameID + index - 1].Init_Chat(false, "");
        CloseWindow();
        HCUtils.TimeTween(0.5f, null, () => { LevelSceneMananger.Instance.Click_OpenGamePanel(gameID + index); });
    }

    private void SeeAd()
    {
        ADMgr.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_RCZB_BELVEVO.achievementID, LevelSceneMananger.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipGame();
        }
        else
            Debug.Log("看广告失败，无法跳过");
    }
    public void OnClickSkipButton()
    {
        SeeAd();
    }
    void SkipGame()
    {
        if (skipButton.gameObject.activeSelf)
        { skipButton.gameObject.Hide(); }
        // Skip disables the bells and completes the task without checking any order.
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = false;
        }
        aT_IssueTask_RCZB_BELVEVO.CompleteTask(Vector3.zero);
    }
}
