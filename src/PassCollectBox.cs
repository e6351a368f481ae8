/*
 * Level backpack holding two kinds of slot: task slots tied to an achievement task, and specialty
 * slots with a collectID and a stacked count. Accepting a task adds a slot with a countdown that
 * Update runs down; when it reaches zero the slot is dropped and its id goes into endedIDs, which
 * ItemTaskFail also does. FinishTask marks a task slot finished and GotAchieveItem marks it
 * claimed. PreFinishGame claims leftovers, freezes the box and sends claimed souvenir ids plus
 * specialty ids and counts to the settlement window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡物品栏：接取的任务（纪念品）与收集的特产各占一格，任务限时，关卡结束时打开结算
/// </summary>
public class PassCollectBox : MonoBehaviour
{
    /// <summary>
    /// A slot is a task slot when task is set and a specialty slot otherwise; isFinish and isGot
    /// are only read for task slots.
    /// </summary>
    private class Slot
    {
        public AT_TaskBase task;
        public int collectID = -1;
        public int specialID;
        public int count;
        public string countInfo = "";
        public float remainTime;
        public bool isFinish;
        public bool isGot;
    }

    [InspectorLabelChange("物品栏", true)]
    public GameObject obj_BackPack;
    [InspectorLabelChange("格子图标", true)]
    public List<Image> img_Slots = new List<Image>();
    [InspectorLabelChange("格子数量", true)]
    public List<Text> txt_Slots = new List<Text>();
    [HideInInspector]
    public bool isGameEnd;

    /// <summary>
    /// Slot order is display order: slot i is drawn in img_Slots[i], and img_Slots.Count is the
    /// capacity.
    /// </summary>
    private List<Slot> slots = new List<Slot>();
    private List<CollectElement> collectedElements = new List<CollectElement>();
    // 本局超时或失败的任务，之后完成也不再计入
    private List<int> endedIDs = new List<int>();

    /// <summary>
    /// Call before each round; it reopens the box and clears slots, collected elements and ended
    /// ids, so no state carries over.
    /// </summary>
    public void Init()
    {
        isGameEnd = false;
        slots.Clear();
        collectedElements.Clear();
        endedIDs.Clear();
        FlashSlots();
    }

    private Slot FindTask(int achievementID)
    {
        return slots.Find(s => s.task != null && s.task.achievementID == achievementID);
    }

    private bool IsFull()
    {
        return slots.Count >= img_Slots.Count;
    }

    /// <summary>
    /// 接取任务或刷新任务进度；格子满或本局触发数达到上限时拒绝
    /// </summary>
    public bool ClickATTask(AT_TaskBase task, string countInfo)
    {
        if (isGameEnd)
            return false;
        Slot slot = FindTask(task.achievementID);
        if (slot == null)
        {
            if (IsFull())
                return false;
            // This check applies only to a new task; an already held task is refreshed without it.
            if (!MonoSingleton<LevelSceneMananger>.Instance.IsCanTriggerAchieve(task.achievementID))
            {
                AT_IssueTask issueTask = task as AT_IssueTask;
                if (issueTask != null)
                    issueTask.LimitTriggerShowStr();
                return false;
            }
            slot = new Slot { task = task, remainTime = task.GetTaskFinishTime() };
            slots.Add(slot);
        }
        else
        {
            // Clicking a held task again extends its time instead of adding a slot, e.g. 10 s left
            // plus an addTime of 5 gives 15 s.
            slot.remainTime += task.addTime;
        }
        slot.countInfo = countInfo;
        FlashSlots();
        return true;
    }

    public void FinishTask(int achievementID)
    {
        if (endedIDs.Contains(achievementID))
            return;
        Slot slot = FindTask(achievementID);
        // 自己计数、从未接取的任务（如 CMS 莲花、从入口直接玩的小游戏）在完成时才放入物品栏
        if (slot == null && !isGameEnd && !IsFull())
            slots.Add(slot = new Slot { task = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAT(achievementID) });
        // The slot is still null here when the round is over or the box is full, and then the
        // finish is dropped.
        if (slot == null)
            return;
        slot.isFinish = true;
        SouInfoTC_Level souInfo = FindObjectOfType<SouInfoTC_Level>();
        if (souInfo != null)
            souInfo.AddAchieveFinishInfo(achievementID);
    }

    public void ItemTaskFail(int achievementID)
    {
        Slot slot = FindTask(achievementID);
        if (slot == null)
            return;
        // Removing the slot frees its place, and endedIDs stops FinishTask and GotAchieveItem from
        // bringing it back.
        slots.Remove(slot);
        endedIDs.Add(achievementID);
        FlashSlots();
    }

    /// <summary>
    /// 领取完成任务的纪念品
    /// </summary>
    public bool GotAchieveItem(AT_TaskBase task)
    {
        if (endedIDs.Contains(task.achievementID))
            return false;
        Slot slot = FindTask(task.achievementID);
        // A souvenir found straight on the field (a base task never accepted) takes a free slot.
        if (slot == null && !isGameEnd && !IsFull())
            slots.Add(slot = new Slot { task = task, isFinish = true });
        // A claim needs a finished, unclaimed task slot in a running round; a second call returns
        // false because isGot is already set.
        if (isGameEnd || slot == null || !slot.isFinish || slot.isGot)
            return false;
        slot.isGot = true;
        // 纪念品记为已获得（存入关卡存档），图鉴与纪念品面板随即显示为已领取
        MonoSingleton<LevelSceneMananger>.Instance.BaseIDSetAchieveIsComplete(task.achievementID);
        Singleton<AudioSourceManager>.Instance.PlayAudioGetAchievementProp();
        FlashSlots();
        return true;
    }

    /// <summary>
    /// 收集特产，同种特产叠加在一格
    /// </summary>
    public bool ClickCollectModel(CollectElement element, Action hideAc)
    {
        // Each CollectElement counts once per round; clicking the same element again is refused.
        if (isGameEnd || collectedElements.Contains(element))
            return false;
        LevelCollectCFG cfg = MonoSingleton<CFGMananger>.Instance.GetLevelInfo(MonoSingleton<LevelSceneMananger>.Instance.levelID);
        // index maps the collect id to the level config's parallel specialID and specialCount
        // lists.
        int index = cfg.specialTypeID.IndexOf(element.collectID);
        Slot slot = slots.Find(s => s.task == null && s.collectID == element.collectID);
        if (slot == null)
        {
            if (IsFull())
                return false;
            slot = new Slot { collectID = element.collectID, specialID = cfg.specialID[index] };
            slots.Add(slot);
        }
        // Each pickup adds the configured amount, e.g. a specialCount of 2 picked up three times
        // shows x6 in one slot.
        slot.count += cfg.specialCount[index];
        collectedElements.Add(element);
        hideAc?.Invoke();
        FlashSlots();
        return true;
    }

    public bool GetIsAchieving(int achievementID)
    {
        return FindTask(achievementID) != null;
    }

    public bool GetAchieveIsFinishAll(int achievementID)
    {
        Slot slot = FindTask(achievementID);
        return slot != null && slot.isGot;
    }

    public void OpenBackPack()
    {
        HCUtils.Show(obj_BackPack);
    }

    public void CloseBackPack()
    {
        HCUtils.Hide(obj_BackPack);
    }

    private void Update()
    {
        if (isGameEnd)
            return;
        // Iterates a copy because expired slots are removed inside the loop; finished tasks and
        // specialty slots never expire.
        foreach (Slot slot in slots.ToArray())
        {
            if (slot.task == null || slot.isFinish)
                continue;
            slot.remainTime -= Time.deltaTime;
            if (slot.remainTime <= 0)
            {
                slots.Remove(slot);
                endedIDs.Add(slot.task.achievementID);
                FlashSlots();
                // The redraw runs before TaskTimeOut, so the slot is already gone from the display
                // when the task reacts.
                slot.task.TaskTimeOut();
            }
        }
    }

    /// <summary>
    /// 结束本局：已完成未领取的纪念品自动领取，然后打开结算
    /// </summary>
    public void PreFinishGame()
    {
        foreach (Slot slot in slots.ToArray())
        {
            // Runs while isGameEnd is still false; GotAchieveItem rejects every call once it
            // becomes true.
            if (slot.task != null && slot.isFinish && !slot.isGot)
                slot.task.AchieveTaskFinish();
        }
        isGameEnd = true;
        List<int> souIDs = new List<int>();
        List<int> specialIDs = new List<int>();
        List<int> specialCounts = new List<int>();
        // Finished but unclaimed task slots are left out of the settlement; specialty slots always
        // go in with their stacked counts.
        foreach (Slot slot in slots)
        {
            if (slot.task != null && slot.isGot)
                souIDs.Add(slot.task.achievementID);
            else if (slot.task == null)
            {
                specialIDs.Add(slot.specialID);
                specialCounts.Add(slot.count);
            }
        }
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetSettlementResultTC_YJTc().OpenWindow(souIDs, specialIDs, specialCounts);
    }

    private void FlashSlots()
    {
        // Slots beyond the current list are hidden. Text is cleared first, so a shorter txt_Slots
        // list or a slot without count text shows nothing stale.
        for (int i = 0; i < img_Slots.Count; i++)
        {
            if (i < txt_Slots.Count)
                txt_Slots[i].text = "";
            if (i >= slots.Count)
            {
                HCUtils.Hide(img_Slots[i].gameObject);
                continue;
            }
            Slot slot = slots[i];
            HCUtils.Show(img_Slots[i].gameObject);
            if (slot.task == null)
            {
                img_Slots[i].sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIdGetCollectSprite(slot.collectID);
                if (i < txt_Slots.Count)
                    txt_Slots[i].text = "x" + slot.count;
            }
            else
            {
                img_Slots[i].sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(slot.task.achievementID);
                // Task icons stay dimmed until they are claimed.
                img_Slots[i].color = slot.isGot ? HCUtils.alpha1Color : new Color(0.2f, 0.2f, 0.2f, 0.6f);
                if (i < txt_Slots.Count && slot.task.isShowFinishCount)
                    txt_Slots[i].text = slot.countInfo;
            }
        }
    }
}
