/*
 * Runs a line-removal puzzle in which each item holds a list of line indexes. Clicking two items
 * in a row removes one line they share from both lists and shrinks that line away. Picking two
 * items with nothing in common opens a fail window and then a retry window, whose callbacks either
 * reset the puzzle or fail the task. Removing the sixteenth line, or skipping after a successful
 * ad, opens the success window, which completes the task and closes the panel. The skip button
 * appears 0.35 seconds after opening and is hidden when play ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CustomExtension;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.Assertions;
public class TC_Game3_BJZT_BJ : BaseGamePanel
{
    [Space(20)]
    public Transform[] mianhua;
    public BJZT_Sup_BJ[] bJZT_Sup_BJs;
    /// <summary>
    /// Filled in Start from the first ten items, so mianhua needs at least ten entries.
    /// </summary>
    Button[] mianhuaButton = new Button[10];
    public GameObject[] xian;
    /// <summary>
    /// True until the first pick; after that, every click is compared with the previous pick.
    /// </summary>
    bool isOnlyOne = true;
    int alreadyOnCheckedIndex;
    /// <summary>
    /// Counts the lines removed so far, and reaching 16 wins.
    /// </summary>
    int isDeletedCount = 0;
    /// <summary>
    /// Written by CheckIsHaveEqualElement as a second result: it holds the shared line index, or -1
    /// when the same list was passed twice.
    /// </summary>
    int equalElement = 0;
    public AT_IssueTask_BJZT_BJ aT_IssueTask_BJZT_BJ;
    public Button skipButton;

    void Start()
    {
        for (int i = 0; i < mianhuaButton.Length; i++)
        {
            mianhuaButton[i] = mianhua[i].GetComponent<Button>();
        }
    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        HCUtils.TimeTween(0.35f, null, () =>
        {
            HCUtils.Show(skipButton.gameObject);
        });
    }
    public override void CloseWindow()
    {
        base.CloseWindow();
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }
    public void OnClickMinaHua(int index)
    {
        if (isOnlyOne)
        {
            isOnlyOne = false;
            mianhua[index].localScale = Vector2.one * 1.3f;
            alreadyOnCheckedIndex = index;
        }
        else
        {
            // The previous pick shrinks back to 1.1 while the new one grows to 1.3.
            mianhua[alreadyOnCheckedIndex].localScale = Vector2.one * 1.1f;
            mianhua[index].localScale = Vector2.one * 1.3f;
            if (CheckIsHaveEqualElement(bJZT_Sup_BJs[alreadyOnCheckedIndex].hadLines, bJZT_Sup_BJs[index].hadLines))
            {
                // Clicking the same item twice passes one list twice, so equalElement is -1 and
                // nothing is removed.
                if (equalElement >= 0)
                {
                    isDeletedCount++;
                    bJZT_Sup_BJs[alreadyOnCheckedIndex].hadLines.Remove(equalElement);
                    bJZT_Sup_BJs[index].hadLines.Remove(equalElement);
                    // Copied so the completion callback hides this line even if the field changes
                    // before the 0.3-second shrink ends.
                    int deletedLine = equalElement;
                    xian[deletedLine].transform.DOScaleX(0, 0.3f).OnComplete(() => xian[deletedLine].Hide());
                }
            }
            else
            {
                if (skipButton.gameObject.activeSelf)
                {
                    HCUtils.Hide(skipButton.gameObject);
                }
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc()
                    .OpenWindow(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc()
                            .OpenWindow(GameAgain, GameFail, "好像找到点规律了"
                            , aT_IssueTask_BJZT_BJ.achievementID);
                    },"还是没有人帮我解开吗？", aT_IssueTask_BJZT_BJ.achievementID);
            }
            // The new pick becomes the one the next click is compared with, on both a match and a
            // mismatch.
            alreadyOnCheckedIndex = index;
        }
        // Checked on every click, so the success window opens on the click that removes the
        // sixteenth line.
        if (isDeletedCount == 16)
        {
            if (skipButton.gameObject.activeSelf)
            {
                HCUtils.Hide(skipButton.gameObject);
            }
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                aT_IssueTask_BJZT_BJ.CompleteTask(Vector3.zero);
                CloseWindow();
                aT_IssueTask_BJZT_BJ.elementContent.Hide();
            }, aT_IssueTask_BJZT_BJ.achievementID);
        }
    }
    private bool CheckIsHaveEqualElement(List<int> list1, List<int> list2)
    {
        // Two references to the same list give equal hash codes, and that case returns true with
        // -1.
        if (list1.GetHashCode() == list2.GetHashCode())
        {
            equalElement = -1;
            return true;
        }
        // Walks the longer list and checks each value against the shorter one, returning the first
        // shared value in the longer list's order; for example, {2,5} and {7,5,2} give 5.
        if (list1.Count <= list2.Count)
        {
            for (int i = 0; i < list2.Count; i++)
            {
                if (list1.Contains(list2[i]))
                {
                    equalElement = list2[i];
                    return true;
                }
            }
        }
        else
        {
            for (int i = 0; i < list1.Count; i++)
            {
                if (list2.Contains(list1[i]))
                {
                    equalElement = list1[i];
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Restores the start state for a retry: the selection, the counters, every line shown at full
    /// width, and Init on each support.
    /// </summary>
    private void GameAgain()
    {
        HCUtils.Show(skipButton.gameObject);
        mianhua[alreadyOnCheckedIndex].localScale = Vector2.one * 1.1f;
        alreadyOnCheckedIndex = 0;
        isOnlyOne = true;
        isDeletedCount = 0;
        for (int i = 0; i < xian.Length; i++)
        {
            if (!xian[i].gameObject.activeSelf)
            {
                xian[i].gameObject.Show();
            }
            xian[i].transform.DOScaleX(1, 0.2f);
        }
        for (int i = 0; i < bJZT_Sup_BJs.Length; i++)
        {
            bJZT_Sup_BJs[i].Init();
        }
    }
    /// <summary>
    /// Locks every item, closes the panel and fails the task manually.
    /// </summary>
    private void GameFail()
    {
        for (int i = 0; i < mianhuaButton.Length; i++)
        {
            mianhuaButton[i].interactable = false;
        }
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
        CloseWindow();
        aT_IssueTask_BJZT_BJ.TaskManualFail();
        aT_IssueTask_BJZT_BJ.elementContent.Hide();
    }
    void SeeAd()
    {
        // Plays an ad whose result goes to SeeAdCallBack; only a successful view skips the puzzle.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10,
        HCUtils.ConvertToAbsoluteID(aT_IssueTask_BJZT_BJ.achievementID,
        MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }
    void SeeAdCallBack(bool f)
    {
        if (f == true)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipBJZT();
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
    void SkipBJZT()
    {
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
        for (int i = 0; i < xian.Length; i++)
        {
            xian[i].transform.DOScaleX(0, 0.2f);
        }
        // Waits for the 0.2-second line shrink before showing the success window.
        HCUtils.TimeTween(0.2f, null, () =>
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                aT_IssueTask_BJZT_BJ.CompleteTask(Vector3.zero);
                CloseWindow();
                aT_IssueTask_BJZT_BJ.elementContent.Hide();
            }, aT_IssueTask_BJZT_BJ.achievementID);
        });
    }
}
