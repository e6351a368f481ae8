/*
 * Runs a placement puzzle on the items under content, placed from the last index down to the
 * first. The select button enlarges the current item, and a target button then checks whether that
 * item's index is in the target's list. A correct target moves the item onto the slot with the
 * same index in content1 and hides that slot; placing item 0 shows the phone. A wrong target opens
 * fail and retry windows. Retry moves all items back to the start point and shows every slot
 * again, and giving up fails and ends the task.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game2_AnShunLaRan_HGSPB : BaseGamePanel
{
    public Transform content;
    public Transform content1;
    int select_idx;

    public AT_IssueTask_ASLR_HGSPB taskComp;

    public Button selete_btn;
    public Button target_btn1;
    public Button target_btn2;
    public Button target_btn3;

    bool isOver;

    public Transform phone;

    public List<int> targets1 = new List<int>();
    public List<int> targets2 = new List<int>();
    public List<int> targets3 = new List<int>();
    bool isSeleted;
    public override void InitPanel()
    {
        // isInit keeps the listeners from being added again when the panel reopens.
        if (isInit)
        {
            return;
        }
        isInit = true;
        // Items are placed from the last child down to index 0.
        select_idx = content.childCount - 1;

        selete_btn.onClick.AddListener(() =>
        {
            // A select_idx below 0 means every item has been placed.
            if (select_idx < 0)
            {
                return;
            }
            SeleteItem();
        });
        target_btn1.onClick.AddListener(() =>
        {
            MoveToTarget(1);
        });
        target_btn2.onClick.AddListener(() =>
        {
            MoveToTarget(2);
        });
        target_btn3.onClick.AddListener(() =>
        {
            MoveToTarget(3);
        });
    }

    void SeleteItem()
    {
        if (isOver)
        {
            return;
        }
        isSeleted = true;
        content.GetChild(select_idx).localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    void MoveToTarget(int targetNum)
    {
        if (isOver)
        {
            return;
        }
        if (!isSeleted)
        {
            return;
        }
        // Any target click uses up the selection, whether right or wrong.
        isSeleted = false;
        Transform item = content.GetChild(select_idx);
        item.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        bool isTrue = false;
        // Example: if targets2 contains 4, pressing target 2 while select_idx is 4 is a correct
        // move.
        if(targetNum == 1)
        {
            if (targets1.IndexOf(select_idx) >= 0)
            {
                isTrue = true;
            }
        }else if(targetNum == 2)
        {
            if (targets2.IndexOf(select_idx) >= 0)
            {
                isTrue = true;
            }
        }else if(targetNum == 3)
        {
            if (targets3.IndexOf(select_idx) >= 0)
            {
                isTrue = true;
            }
        }

        if (isTrue)
        {
            HCUtils.Hide(content1.GetChild(select_idx));
            // The slots in content1 share their indices with the items in content.
            item.localPosition = content1.GetChild(select_idx).localPosition;
            select_idx--;
            if (select_idx < 0)
            {
                HCUtils.Show(phone);
            }
        }
        else
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(()=> {
                    for (int i = 0; i < content.childCount; i++)
                    {
                        // Retry reset: every item goes back to (-214, -39), and select_idx starts
                        // again at the last child.
                        content.GetChild(i).localPosition = new Vector3(-214, -39, 0);
                        select_idx = content.childCount - 1;
                        HCUtils.Show(content1.GetChild(i));
                    }
                },() =>
                {
                    taskComp.TaskManualFail();
                    taskComp.gameOver();
                    isOver = true;
                },"再仔细观察一下阴影部分吧！",taskComp.achievementID);

            },"放错位置啦。",taskComp.achievementID);
        }
    }
}
