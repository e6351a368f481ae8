/*
 * Runs a 6×6 light puzzle in which clicking a window flips every window in its row and column, and
 * lighting all 36 wins. The first opening builds the grid and lays out a fixed starting pattern,
 * and later openings keep the current state. Winning, or skipping after a successful ad, locks the
 * grid and opens the success window, whose callback closes the panel, hides the task element and
 * completes the task. The skip button appears 0.35 seconds after opening and is hidden on close or
 * finish.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CustomExtension;
public class TC_Game4_SYRTG_BJ : BaseGamePanel
{
    [Space(20)]
    public GameObject[] windows;
    /// <summary>
    /// Indexed [row, column] and filled by StartGame from windows[row*6 + column], so windows needs
    /// 36 entries.
    /// </summary>
    Button[,] buttons_window = new Button[6, 6];
    /// <summary>
    /// True means the window's lit overlay is shown, and it changes together with window_on on
    /// every click.
    /// </summary>
    bool[,] on_off = new bool[6,6];
    GameObject[,] window_on = new GameObject[6, 6];
    /// <summary>
    /// Makes StartGame run only on the first opening.
    /// </summary>
    bool isOnlyOne = true;
    [HideInInspector]
    public bool isInOpen;
    public AT_IssueTask_SYRTG_BJ aT_IssueTask_SYRTG_BJ;
    public UnityEngine.UI.Button skipButton;

    void Start()
    {

    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        isInOpen = true;
        if (isOnlyOne)
        {
            isOnlyOne = false;
            StartGame();
        }
        HCUtils.TimeTween(0.35f, null, () =>
        {
            HCUtils.Show(skipButton.gameObject);
        });
    }
    public override void CloseWindow()
    {
        base.CloseWindow();
        isInOpen = false;
        // Closing turns the task element's box state back on.
        aT_IssueTask_SYRTG_BJ.elementContent_SYRTG.SetBoxState(true);
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }
    /// <summary>
    /// numstr has the form row.column, for example 2.3.
    /// </summary>
    public void Z_ClickWindow(string numstr)
    {
        string[] nums = numstr.Split('.');
        int x = HCUtils.StringToInt(nums[0]);
        int y = HCUtils.StringToInt(nums[1]);
        // Each pass flips cell (x, i) in the row and, when i is not x, cell (i, y) in the column.
        // The crossing cell (x, y) is flipped once by the row pass, so 11 cells change; for
        // example, 2.3 flips all of row 2 and the rest of column 3.
        for (int i = 0; i < 6; i++)
        {
            if (on_off[x,i])
            {
                on_off[x, i] = false;
                HCUtils.Hide(window_on[x, i]);
            }
            else
            {
                on_off[x, i] = true;
                HCUtils.Show(window_on[x, i]);
            }
            if (i != x)
            {
                if (on_off[i, y])
                {
                    on_off[i, y] = false;
                    HCUtils.Hide(window_on[i, y]);
                }
                else
                {
                    on_off[i, y] = true;
                    HCUtils.Show(window_on[i, y]);
                }
            }
        }
        // JudgeResult returns false at the first unlit cell, so it is true only when all 36 are
        // on.
        if (JudgeResult())
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    buttons_window[i, j].interactable = false;
                }
            }
            if (skipButton.gameObject.activeSelf)
            {
                HCUtils.Hide(skipButton.gameObject);
            }
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                CloseWindow();
                aT_IssueTask_SYRTG_BJ.elementContent_SYRTG.Hide();
                aT_IssueTask_SYRTG_BJ.CompleteTask(Vector3.zero);
            }, aT_IssueTask_SYRTG_BJ.achievementID);
        }
    }

    bool JudgeResult()
    {
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                if(!on_off[i,j])
                {
                    return false;
                }
            }
        }
        return true;
    }
    void StartGame()
    {
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                buttons_window[i, j] = windows[i * 6 + j].GetComponent<Button>();
                // Buttons stay off while the pattern is laid out and are enabled together at the
                // end.
                buttons_window[i, j].interactable = false;
                // Child 1 of each window is its lit overlay.
                window_on[i, j] = windows[i * 6 + j].transform.GetChild(1).gameObject;
                window_on[i, j].Hide();
            }
        }
        // The cells lit at the start are row 0 columns 2 to 5, row 1 column 4, rows 2 to 4 every
        // column except 1 and 4, and row 5 columns 0, 1 and 4; all other cells start dark.
        for (int i = 2; i < 6; i++)
        {
            window_on[0, i].Show();
            on_off[0, i] = true;
        }
        window_on[1, 4].Show();
        on_off[1, 4] = true;
        for (int i = 0; i < 6; i++)
        {
            switch (i)
            {
                case 1: continue;
                case 4: continue;
            }
            window_on[2, i].Show();
            on_off[2, i] = true;
        }
        for (int i = 0; i < 6; i++)
        {
            switch (i)
            {
                case 1: continue;
                case 4: continue;
            }
            window_on[3, i].Show();
            on_off[3, i] = true;
        }
        for (int i = 0; i < 6; i++)
        {
            switch (i)
            {
                case 1: continue;
                case 4: continue;
            }
            window_on[4, i].Show();
            on_off[4, i] = true;
        }
        window_on[5, 0].Show();
        on_off[5, 0] = true;
        window_on[5, 1].Show();
        on_off[5, 1] = true;
        window_on[5, 4].Show();
        on_off[5, 4] = true;
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                buttons_window[i, j].interactable = true;
            }
        }
    }
    void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10,
        HCUtils.ConvertToAbsoluteID(aT_IssueTask_SYRTG_BJ.achievementID,
        MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }
    void SeeAdCallBack(bool f)
    {
        if (f == true)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipWJDH();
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
    void SkipWJDH()
    {
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
        // Skipping lights every window and locks every button, then waits 0.2 seconds before
        // showing the success window.
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                if (buttons_window[i, j].interactable)
                {
                    buttons_window[i, j].interactable = false;
                }
                if (!window_on[i,j].activeSelf)
                {
                    HCUtils.Show(window_on[i, j]);
                }
            }
        }
        HCUtils.TimeTween(0.2f, null, () =>
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                CloseWindow();
                aT_IssueTask_SYRTG_BJ.elementContent_SYRTG.Hide();
                aT_IssueTask_SYRTG_BJ.CompleteTask(Vector3.zero);
            }, aT_IssueTask_SYRTG_BJ.achievementID);
        });
    }
}
