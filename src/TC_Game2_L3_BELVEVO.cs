/*
 * Runs a note-chaining minigame in which each note carries an index and a colour. Every click
 * after the first must share one of these with the previously clicked note. A match hides the
 * previous note and makes the clicked one the new end of the chain. A mismatch opens the failure
 * windows, offering a retry that restores all notes or a manual task failure. Ten counted clicks
 * complete the shared task, as does skipping through a rewarded ad.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

/// <summary>
/// Per-note data set in the scene; SetNoteClick compares index and color and marks matched notes
/// with isTrue.
/// </summary>
public class TC_Game2_L3_Note_BELVEVO : MonoBehaviour
{
    public int index;
    public string color;
    public bool isTrue;
    public string effectAudioClipName;
}

public class TC_Game2_L3_BELVEVO : BaseGamePanel
{
    public AT_IssueTask_RCZB_BELVEVO aT_IssueTask_RCZB_BELVEVO;
    public GameObject notePar;
    public TC_Game2_L3_Note_BELVEVO[] notes;

    public AT_ClickDoor13_BELVEVO aT_ClickDoor13_BELVEVO;

    public Button skipButton;

    bool isPropShow;

    public void SetNote()
    {
        notePar.Show();
    }

    /// <summary>
    /// Number of counted clicks, the first note included; lastNote is the chain's current end, or
    /// null before the first click and after a mismatch.
    /// </summary>
    int count;
    TC_Game2_L3_Note_BELVEVO lastNote;
    public void SetNoteClick(TC_Game2_L3_Note_BELVEVO thisNote)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        // Clicking the note that already ends the chain plays the click sound and is neither
        // counted nor enlarged.
        if (lastNote == thisNote)
        {
            return;
        }

        // Counted before the match test, so a mismatched click also adds one; only GameAgain sets
        // it back to 0.
        count++;
        thisNote.transform.DOScale(2.5f, 0.5f).SetEase(Ease.OutBack);
        if (lastNote == null)
        {
            lastNote = thisNote;
            return;
        }
        else if (lastNote.index == thisNote.index || lastNote.color == thisNote.color)
        {
            // A match needs the same index or the same colour. Example: red 1 then red 2 matches
            // by colour and hides red 1, and blue 2 then matches red 2 by index.
            lastNote.isTrue = true;
            thisNote.isTrue = true;
            lastNote.gameObject.Hide();
            lastNote = thisNote;
        }
        else
        {
            if (skipButton.gameObject.activeSelf)
            { skipButton.gameObject.Hide(); }
            HCUtils.TimeTween(0.3f, null, () =>
            {
                LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                {
                    LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "注意音符的颜色和图案，我们再来玩一次~", aT_IssueTask_RCZB_BELVEVO.achievementID);
                }, "音符的点击顺序是有依据的，你发现了吗？", aT_IssueTask_RCZB_BELVEVO.achievementID);
            });
            // Clearing lastNote makes the next click start a new chain.
            lastNote = null;
            return;
        }

        // Completion is checked only after a match, when the tenth counted click lands.
        if (count == 10)
        {
            for (int i = 0; i < notes.Length; i++)
            {
                notes[i].gameObject.Hide();
            }
            if (skipButton.gameObject.activeSelf)
            { skipButton.gameObject.Hide(); }
            aT_IssueTask_RCZB_BELVEVO.CompleteTask(Vector3.zero);
        }
    }

    void GameAgain()
    {
        count = 0;
        for (int i = 0; i < notes.Length; i++)
        {
            notes[i].isTrue = false;
            // Each note returns to scale 2 at once, undoing the 2.5 enlargement, and hidden notes
            // are shown again.
            notes[i].transform.DOScale(2, 0);
            notes[i].gameObject.Show();
        }
        skipButton.gameObject.Show();
    }

    /// <summary>
    /// Hides all notes before reporting the task as manually failed.
    /// </summary>
    void CloseGame()
    {
        for (int i = 0; i < notes.Length; i++)
        {
            notes[i].gameObject.Hide();
        }
        aT_IssueTask_RCZB_BELVEVO.TaskManualFail();
    }


    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        if (aT_IssueTask_RCZB_BELVEVO.isTrigger[2])
        {
            HCUtils.TimeTween(0.35f, null, () => { skipButton.gameObject.Show(); });
        }
    }

    public override void CloseWindow()
    {
        if (obj_Close != null)
        {
            obj_Close.Hide();
        }
        main.transform.DOScale(0, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
        {
            zhezhao.Hide();
            main.Hide();
            closeAc?.Invoke();
            LevelSceneMananger.Instance.CloseGamePanel();
            // The sibling panels store 1 and 2 here.
            aT_ClickDoor13_BELVEVO.openIndex = 3;
        });

        if (skipButton.gameObject.activeSelf)
        { skipButton.gameObject.Hide(); }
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
        // Only a watched ad skips; otherwise nothing happens.
        if (f)
        {
            SkipGame();
        }
    }
    public void OnClickSkipButton()
    {
        SeeAd();
    }
    void SkipGame()
    {
        if (skipButton.gameObject.activeSelf)
        { skipButton.gameObject.Hide(); }
        // Skip hides every note and completes the task without any chain check.
        for (int i = 0; i < notes.Length; i++)
        {
            notes[i].gameObject.Hide();
        }
        aT_IssueTask_RCZB_BELVEVO.CompleteTask(Vector3.zero);
    }
}
