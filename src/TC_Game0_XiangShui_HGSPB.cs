/*
 * Runs a merge puzzle on the tiles under content, with neighbours given by the adjacency table.
 * The player selects a tile, then clicks an adjacent tile of the same tier: the first tile is
 * hidden and the second goes up one tier. Merging two tier-3 tiles completes the linked task.
 * After each other merge, CheckCanSynthesis opens fail and retry windows when no equal pair
 * remains. Retry resets every tile to tier 0, and a successful skip ad hides all tiles and
 * completes the task. InitData(baseComp) must run before any click, since ClickItem reads the list
 * it builds.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TC_Game0_XiangShui_HGSPB : BaseGamePanel
{
    /// <summary>
    /// Row i lists the neighbours of tile i. Negative entries only pad short rows and are dropped
    /// when the list is built.
    /// </summary>
    int[,] adjacentItems = new int[,] { 
        { 1, 4, -1, -2 }, 
        { 0, 2, 5, -1 }, 
        { 1, 6, -1, -2 }, 
        { 4, 8, -1, -2 }, 
        { 3, 0, 5, 9 }, 
        { 4, 1, 6, 10 }, 
        { 5, 2, 7, 11 }, 
        { 6, 12, -1, -2 }, 
        { 3, 9, -1, -2 }, 
        { 8, 4, 10, 13 }, 
        { 9, 5, 11, 14 }, 
        { 10, 6, 12, 15 }, 
        { 11, 7, -1, -2 }, 
        { 9, 14, -1, -2 }, 
        { 10, 13, 15, -1 }, 
        { 14, 11, -1, -2 } };

    List<List<int>> adjacentList = new List<List<int>>();

    /// <summary>
    /// Index of the tile waiting for a partner, or -1 when no tile is selected.
    /// </summary>
    int selectIdx = -1;

    bool isComplete;

    AT_BaseTask_XS_HGSPB taskComp;

    public Transform skip_button;

    public Transform content;

    public void InitData(AT_BaseTask_XS_HGSPB baseComp)
    {
        taskComp = baseComp;

        for (int i = 0; i < adjacentItems.GetLength(0); i++)
        {
            List<int> temp = new List<int>();
            for(int j = 0; j < adjacentItems.GetLength(1); j++)
            {
                // Keeps only non-negative entries, so row 0 becomes [1, 4] and row 1 becomes [0,
                // 2, 5].
                if(adjacentItems[i, j] >= 0)
                {
                    temp.Add(adjacentItems[i, j]);
                }
            }
            adjacentList.Add(temp);
        }
    }

    public override void InitPanel()
    {
        HCUtils.Show(skip_button);
        base.InitPanel();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Listeners are attached only while saved achievement flag 2 is unset, so an already
        // finished board takes no clicks.
        if (!MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[2])
        {
            for (int i = 0; i < content.childCount; i++)
            {
                Transform item = content.GetChild(i);
                // Copying i gives each listener its own index instead of the loop's final value.
                int index = i;
                item.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ClickItem(index);
                });
            }
        }
    }

    /// <summary>
    /// Reset used by the retry window: clears the selection, puts every tile back to tier 0 and
    /// shows it.
    /// </summary>
    void InitData()
    {
        selectIdx = -1;
        for(int i = 0; i < content.childCount; i++)
        {
            Transform item = content.GetChild(i);
            item.GetComponent<Game0_XiangShui_Item>().PicType = 0;
            HCUtils.Show(item);
        }
    }

    void ClickItem(int idx)
    {
        if (isComplete)
        {
            return;
        }
        Transform t = content.GetChild(idx);
        if(selectIdx < 0)
        {
            selectIdx = idx;
            // Scale 0.8 marks the selected tile; 0.6 is the normal size.
            t.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            return;
        }
        if(selectIdx == idx)
        {
            selectIdx = -1;
            t.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            return;
        }

        Transform selectT = content.GetChild(selectIdx);
        selectT.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        // A click on a non-adjacent tile moves the selection to that tile instead of merging.
        if (adjacentList[selectIdx].IndexOf(idx) < 0)
        {
            selectIdx = idx;
            t.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            return;
        }


        int selectType = selectT.GetComponent<Game0_XiangShui_Item>().PicType;
        Game0_XiangShui_Item tempComp = t.GetComponent<Game0_XiangShui_Item>();
        // On equal tiers, the first-selected tile disappears and the clicked tile holds the
        // result.
        if (selectType == tempComp.PicType)
        {
            HCUtils.Hide(selectT);
            selectIdx = -1;
            // Tier 3 is the top tier, so a tier-3 pair ends the puzzle here instead of going up a
            // tier.
            if(tempComp.PicType >= 3)
            {
                HCUtils.Hide(skip_button);
                isComplete = true;
                taskComp.CompleteTask(t.position);
                HCUtils.Hide(t);
                return;
            }
            tempComp.PicType += 1;
            // Checked after every merge that does not end the puzzle, so a board with no moves
            // left is caught at once.
            CheckCanSynthesis();
        }
        else
        {
            // On different tiers, the clicked tile becomes the new selection.
            selectIdx = idx;
            t.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }

    /// <summary>
    /// Checks each visible tile against its visible neighbours and returns at the first equal-tier
    /// pair. Only a board with no such pair reaches the fail window. Example: if tile 4 and tile 5
    /// are both visible at tier 1, the scan returns when it reaches tile 4.
    /// </summary>
    void CheckCanSynthesis()
    {
        for(int i = 0; i < content.childCount; i++)
        {
            Transform t = content.GetChild(i);
            if (t.gameObject.activeSelf)
            {
                List<int> synthesisList = adjacentList[i];
                for (int j = 0; j < synthesisList.Count; j++)
                {
                    Transform temp = content.GetChild(synthesisList[j]);
                    if (temp.gameObject.activeSelf)
                    {
                        int type1 = t.GetComponent<Game0_XiangShui_Item>().PicType;
                        int type2 = temp.GetComponent<Game0_XiangShui_Item>().PicType;
                        if (type1 == type2)
                        {
                            return;
                        }
                    }
                }
            }
        }
        // The fail window leads to a retry window. Retry clears isComplete and resets the tiles;
        // giving up fails the task and sets isComplete so the board stops taking clicks.
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() => {
                isComplete = false;
                InitData();
            },() =>
            {
                taskComp.TaskManualFail();
                isComplete = true;
            },"多观察一下，你可以的！",taskComp.achievementID);
        }, "没有可以合成的图案了",taskComp.achievementID);
    }

    public override void CloseWindow()
    {
        HCUtils.Hide(skip_button);
        base.CloseWindow();
    }

    public void OnClickSkipButton()
    {
        // The result of the ad comes back in SeeAdCallBack. The ad id is derived from the task's
        // achievement id and the level id.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    void SeeAdCallBack(bool f)
    {
        // A false result does nothing. A true result clears the board and completes the task at
        // the board's position.
        if (f)
        {
            AutoFindHole();
            HCUtils.Hide(skip_button);
            isComplete = true;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(null, taskComp.achievementID);
            taskComp.CompleteTask(content.position);
        }
    }

    void AutoFindHole()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            HCUtils.Hide(content.GetChild(i));
        }
    }
}
