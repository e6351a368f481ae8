/*
 * Weighing game: the player selects an item, may put it on the scale to read its weight, then
 * drops it into the bucket. TriggerGame wires every button and records the items' start positions.
 * A weight that does not match the item's id opens the fail and retry windows, and retry calls
 * InitData to restore the board. Matching weights add up, and a total of exactly 100 completes the
 * task and locks the panel open.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game2_YST_LS : BaseGamePanel
{
    public Transform content;
    public Button electronicScale;
    public Button bucket;

    /// <summary>
    /// Indexed by item_id; the eight values sum to 100, the completion total.
    /// </summary>
    int[] need_weights = new int[8] { 20, 5, 5, 10, 10, 10, 15, 25 };
    int seletedIdx = -1;
    AT_Issue_YouSuTong task_comp;
    List<Vector3> item_positions;

    /// <summary>
    /// Must run before any clicks or InitData, since both depend on the item_positions built here.
    /// </summary>
    public void TriggerGame(AT_Issue_YouSuTong comp)
    {

        task_comp = comp;
        item_positions = new List<Vector3>();
        for (int i = 0; i < content.childCount; i++)
        {
            int idx = i;
            var child = content.GetChild(i);
            child.GetComponent<Button>().onClick.AddListener(() =>
            {
                if(isOver) return;
                ClickItemOfIndex(idx);
            });
            item_positions.Add(child.localPosition);
        }

        electronicScale.onClick.AddListener(() =>
        {
            if(isOver) return;
            ClickElectronicScale();
        });
        bucket.onClick.AddListener(() =>
        {
            if(isOver) return;
            ClickBucket();
        });
        electronicScale.transform.GetChild(0).GetComponent<Text>().text = "0";
        isCanSelected = true;
    }

    /// <summary>
    /// Retry reset: items go back to their recorded positions at scale 1, and the selection,
    /// readout and total are cleared.
    /// </summary>
    void InitData()
    {
        electronicScale.transform.GetChild(0).GetComponent<Text>().text = "0";
        isCanSelected = true;
        seletedIdx = -1;
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).localPosition = item_positions[i];
            content.GetChild(i).localScale = new Vector3(1, 1, 1);
        }

        total_weight = 0;
    }

    void ClickItemOfIndex(int clickIdx)
    {
        if (!isCanSelected) return;
        // With nothing selected, a click only selects. Otherwise the previous item returns to
        // scale 1 and its recorded position first, even if it was on the scale.
        if (seletedIdx < 0)
        {
            SelectedItem(clickIdx);
            return;
        }

        var lastItem = content.GetChild(seletedIdx);
        content.GetChild(seletedIdx).localScale = new Vector3(1, 1, 1);
        lastItem.localPosition = item_positions[seletedIdx];
        SelectedItem(clickIdx);
    }

    void SelectedItem(int idx)
    {
        seletedIdx = idx;
        var pos = content.GetChild(seletedIdx).transform.localScale;
        content.GetChild(seletedIdx).localScale = new Vector3(1.2f, 1.2f, 1.2f);
    }

    void ClickElectronicScale()
    {
        if (seletedIdx >= 0)
        {
            var item = content.GetChild(seletedIdx);
            // Moves the item onto the scale's child 1 anchor and shows its weight in child 0's
            // text; the item stays selected.
            item.position = electronicScale.transform.GetChild(1).position;
            electronicScale.transform.GetChild(0).GetComponent<Text>().text = item.GetComponent<Game2_Item_YST_LS>().weight.ToString();
        }
    }
    int total_weight;
    [HideInInspector]
    public bool iscanCloseWindow = true;
    void ClickBucket()
    {
        if (seletedIdx >= 0)
        {
            var item = content.GetChild(seletedIdx);
            item.DOMove(bucket.transform.GetChild(0).position, 0.5f);
            item.DOScale(new Vector3(0, 0, 0), 0.5f);
            var item_comp = item.GetComponent<Game2_Item_YST_LS>();
            // A mismatched weight opens the failure chain, but the item still tweens away; only
            // matching weights are added to the total below.
            if (item_comp.weight != need_weights[item_comp.item_id])
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(delegate
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(delegate
                    {
                        InitData();
                    }, delegate
                    {
                        task_comp.TaskManualFail();
                        isOver = true;
                    },"认真计算一下");
                },"这味道很奇怪");
            }
            // Fires 0.6 s later, after the 0.5 s tweens end. Binning matching items weighing 20
            // and 5 leaves total_weight at 25.
            HCUtils.TimeTween(0.6f, null, delegate
            {
                if (item_comp.weight == need_weights[item_comp.item_id])
                    total_weight += item_comp.weight;
                // Only an exact 100 completes the task; mismatched items add nothing.
                if (total_weight == 100)
                {
                    task_comp.CompleteTask(Vector3.zero);
                    isOver = true;
                    iscanCloseWindow = false;
                }
                isCanSelected = true;
            });
            electronicScale.transform.GetChild(0).GetComponent<Text>().text = "0";
            // Selection and readout clear at once, before the delayed callback runs.
            seletedIdx = -1;
        }
    }
    bool isOver;
    bool isCanSelected;
    public override void CloseWindow()
    {
        if(!iscanCloseWindow) return;
        base.CloseWindow();
    }
}
