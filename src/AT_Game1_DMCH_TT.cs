/*
 * Runs a path puzzle in which the player must visit every button exactly once, each step going
 * only to a neighbour of the previous position, and must reach the last button only as the final
 * step. Two parallel tables describe the graph, and InitData turns them into lists. ResetGame
 * clears progress, and CheckNextStep highlights the legal next buttons. Each click goes through
 * ClickButtonOfIndex, which checks the move, draws the connecting line and passes to CheckResult;
 * that either finishes the task or asks CheckNextStep for the following step. Any illegal move or
 * dead end sets isOver, hides the skip button and opens the fail window, then the retry window,
 * whose retry choice calls ResetGame.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_Game1_DMCH_TT : BaseGamePanel
{
    /// <summary>
    /// Child 0 of each button is the marker shown once the button is visited; the button's Image
    /// alpha marks it as a legal next move.
    /// </summary>
    public List<Button> point_btns;
    /// <summary>
    /// Indexed by the values stored in lines_array.
    /// </summary>
    public List<Transform> tranform_lines;
    public AT_IssueTask_DMCH_TT taskComp;
    public Transform skip_button;
    /// <summary>
    /// Set on any win or failure; the click listeners ignore input while it is true.
    /// </summary>
    private bool isOver;
    /// <summary>
    /// Row into points_list and lines_list for the current position: 0 before the first click,
    /// otherwise the last clicked button index plus one.
    /// </summary>
    private int lastofIndex;

    /// <summary>
    /// Row r lists, as 1-based button numbers, the buttons reachable from position r, where row 0
    /// is the start; -1 pads rows to four columns. For example, row 0 allows button indices 0, 1
    /// and 7.
    /// </summary>
    private int[,] points_array = new int[,]
        {{1, 2, 8, -1}, {2, -1, -1, -1}, {1, 3, 8, -1}, {2, 4, -1, -1}, {3, 5, 10, 12}, {4, 6, 10, -1}, {5, 7, -1, -1},
            {6, 8, 9, -1}, {7, 9, 2, -1}, {8, 10, 7, -1}, {9, 11, 4, 5}, {10, 12, -1, -1}, {11, 13, 4, 14}, {12, 14, -1, -1},
            {13, 15, 12, 17}, {14, 16, -1, -1}, {15, 17, 18, -1}, {16, 18, 14, -1}, {16, 17, -1, -1}};

    private int[,] lines_array = new int[,]
        {{0, 27, 26, -1}, {1, -1, -1, -1}, {1, 2, 25, -1}, {2, 3, -1, -1}, {3, 4, 22, 21}, {4, 5, 23, -1}, {5, 6, -1, -1},
            {6, 7, 24, -1}, {7, 8, 25, -1}, {8, 9, 24, -1}, {9, 10, 22, 23}, {10, 11, -1, -1}, {11, 12, 21, 20}, {12, 13, -1, -1},
            {13, 14, 20, 19}, {14, 15, -1, -1}, {15, 16, 18, -1}, {16, 17, 19, -1}, {17, 18, -1, -1}};


    private List<List<int>> points_list = new List<List<int>>();
    private List<List<int>> lines_list = new List<List<int>>();

    /// <summary>
    /// Button indices visited so far, in click order; their count decides a win.
    /// </summary>
    private List<int> clickedIdxs = new List<int>();


    public override void InitPanel()
    {
        // The skip button is shown on every open, but tables and listeners are set up only on the
        // first open, so later opens keep the current progress.
        HCUtils.Show(skip_button);
        if (isInit)
        {
            return;
        }

        isInit = true;
        InitData();
        ResetGame();

        for (int i = 0; i < point_btns.Count; i++)
        {
            // Copied per iteration so each lambda captures its own index.
            int idx = i;
            point_btns[i].onClick.AddListener((() =>
            {
                if (isOver)
                {
                    return;
                }

                ClickButtonOfIndex(idx);
            }));
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    private void InitData()
    {
        // GetUpperBound returns the last index, hence the <= comparisons; negative padding entries
        // are dropped.
        for (int i = 0; i <= points_array.GetUpperBound(0); i++)
        {
            var datas = new List<int>();
            for (int j = 0; j <= points_array.GetUpperBound(1); j++)
            {
                if (points_array[i, j] >= 0)
                {
                    datas.Add(points_array[i, j]);
                }
            }

            points_list.Add(datas);
        }

        for (int i = 0; i <= lines_array.GetUpperBound(0); i++)
        {
            var datas = new List<int>();
            for (int j = 0; j <= lines_array.GetUpperBound(1); j++)
            {
                if (lines_array[i, j] >= 0)
                {
                    datas.Add(lines_array[i, j]);
                }
            }

            lines_list.Add(datas);
        }
    }

    /// <summary>
    /// 重置游戏
    /// </summary>
    private void ResetGame()
    {
        lastofIndex = 0;
        clickedIdxs.Clear();

        isOver = false;

        for (int i = 0; i < point_btns.Count; i++)
        {
            HCUtils.Hide(point_btns[i].transform.GetChild(0));
        }

        for (int i = 0; i < tranform_lines.Count; i++)
        {
            HCUtils.Hide(tranform_lines[i]);
        }

        // Highlights the start's neighbours so the first move is visible.
        CheckNextStep();
    }

    private void ClickButtonOfIndex(int idx)
    {
        try
        {
            // Neighbours of the current position; any exception in this method lands in the catch,
            // which only prints.
            var temp_data = points_list[lastofIndex];
            //将上次的按钮恢复
            for (int i = 0; i < temp_data.Count; i++)
            {
                int temp_idx = temp_data[i] - 1;
                // Clears every highlight of the previous step before the move is judged;
                // CheckNextStep puts fresh ones back.
                point_btns[temp_idx].GetComponent<Image>().color = new Color(255f, 255f, 255f, 0f);
            }

            // Column of the clicked button in the current row, or -1 when it is not a neighbour;
            // the same column selects the line in lines_list.
            var index = temp_data.IndexOf(idx + 1);
            if (index >= 0)
            {
                //检测路线是否重复
                if (clickedIdxs.IndexOf(idx) >= 0)
                {
                    // Revisiting a button fails the round.
                    isOver = true;
                    HCUtils.Hide(skip_button);
                    // The fail window's callback opens the retry window, whose first action
                    // restores the skip button and resets the board and whose second fails the
                    // task and closes the panel.
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow((() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow((() =>
                        {
                            HCUtils.Show(skip_button);
                            ResetGame();
                        }), (() =>
                        {
                            taskComp.TaskManualFail();
                            CloseWindow();
                        }), "每一个泥坑只能插一次秧。", taskComp.achievementID);
                    }), "每个泥坑都要插上秧。", taskComp.achievementID);
                    return;
                }

                clickedIdxs.Add(idx);

                //检测是否是尽头
                if (idx == point_btns.Count - 1 && clickedIdxs.Count != point_btns.Count)
                {
                    // Landing on the final button while others remain unvisited is a dead end,
                    // since a complete path has to finish there.
                    isOver = true;
                    HCUtils.Hide(skip_button);
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow((() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow((() =>
                        {
                            HCUtils.Show(skip_button);
                            ResetGame();
                        }), (() =>
                        {
                            taskComp.TaskManualFail();
                            CloseWindow();
                        }), "每一个泥坑只能插一次秧。", taskComp.achievementID);
                    }), "每个泥坑都要插上秧。", taskComp.achievementID);
                    return;
                }

                HCUtils.Show(point_btns[idx].transform.GetChild(0));
                var temp_lines = lines_list[lastofIndex];
                HCUtils.Show(tranform_lines[temp_lines[index]]);
                lastofIndex = idx + 1;

                CheckResult();
            }
            else
            {
                // The clicked button is not a neighbour of the current position.
                isOver = true;
                HCUtils.Hide(skip_button);
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow((() =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow((() =>
                    {
                        HCUtils.Show(skip_button);
                        ResetGame();
                    }), (() =>
                    {
                        taskComp.TaskManualFail();
                        CloseWindow();
                    }), "每一个泥坑只能插一次秧。", taskComp.achievementID);
                }), "每个泥坑都要插上秧。", taskComp.achievementID);
            }
        }
        catch
        {
            print("数组越界---点击：" + (idx + 1) + "上一次点击: + " + lastofIndex);
        }
    }

    /// <summary>
    /// 检测最终结果
    /// </summary>
    private void CheckResult()
    {
        // All buttons visited: the success window opens, and after 1.5 s the panel closes and the
        // task completes.
        if (clickedIdxs.Count == point_btns.Count)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(null, taskComp.achievementID);
            isOver = true;
            HCUtils.Hide(skip_button);
            HCUtils.TimeTween(1.5f, null, () =>
            {
                CloseWindow();
                taskComp.CompleteTask(Vector3.zero);
            });
        }
        else
        {
            CheckNextStep();
        }
    }

    private void CheckNextStep()
    {
        // Makes each unvisited neighbour of the current position opaque; if none is left the
        // player is stuck and the round fails like any other failure.
        var temp_data = points_list[lastofIndex];
        bool isInTheEnd = false;
        for (int i = 0; i < temp_data.Count; i++)
        {
            int temp_idx = temp_data[i] - 1;

            if (clickedIdxs.IndexOf(temp_idx) < 0)
            {
                isInTheEnd = true;
                point_btns[temp_idx].GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
            }
        }

        if (!isInTheEnd)
        {
            isOver = true;
            HCUtils.Hide(skip_button);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow((() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow((() =>
                {
                    HCUtils.Show(skip_button);
                    ResetGame();
                }), (() =>
                {
                    taskComp.TaskManualFail();
                    CloseWindow();
                }), "每一个泥坑只能插一次秧。", taskComp.achievementID);
            }), "每个泥坑都要插上秧。", taskComp.achievementID);
        }
    }


    public void OnClickSkipButton()
    {
        // SeeAdCallBack solves the puzzle only when its flag comes back true.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID,MonoSingleton<LevelSceneMananger>.Instance.levelID,true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            AutoFindHole();
            isOver = true;
            HCUtils.Hide(skip_button);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow((() =>
            {
                CloseWindow();
                taskComp.CompleteTask(Vector3.zero);
            }), taskComp.achievementID);
        }
    }


    /// <summary>
    /// Shows every marker and the first point_btns.Count entries of tranform_lines as the solved
    /// picture.
    /// </summary>
    private void AutoFindHole()
    {
        for (int i = 0; i < point_btns.Count; i++)
        {
            HCUtils.Show(point_btns[i].transform.GetChild(0));
            HCUtils.Show(tranform_lines[i]);
        }
    }
}
