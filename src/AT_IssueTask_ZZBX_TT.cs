/*
 * Runs a task where the tapes must match the board. Each right item click goes through the base
 * handling and reveals the next object in tapes, while a click on any tape in othertapes fails the
 * task. The trap clicks are wired whenever a trigger click leaves the task started. isOver lets
 * only one trap click fail the task, and completion sets it so the traps stop working.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_ZZBX_TT : AT_IssueTask
{
    public List<AT_TaskItem_TT> othertapes;
    public List<Transform> tapes;

    int currentIdx;
    bool isOver;
    private void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    private void OnLevelDataLoaded()
    {
        // Flag 13 is the one this task reads; when it is set, every tape is shown at once.
        if(MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[13])
        {
            for (int i = 0; i < tapes.Count; i++)
            {
                HCUtils.Show(tapes[i]);
            }
        }
    }
    protected override void ClickTriggerEle()
    {
        base.ClickTriggerEle();
        if (isTaskTrigger)
            InitEvent();
    }
    void InitEvent()
    {
        for (int i = 0; i < othertapes.Count; i++)
        {
            // Copied per pass so each handler shows its own tape's chat.
            int idx = i;
            othertapes[i].ElementContent.SetL_ClickAction(() => {
                if (isOver)
                    return;
                isOver = true;
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(()=> {
                    TaskManualFail();
                }, "要跟木板上一样的，我们要严谨。", achievementID);

                othertapes[idx].ShowChat();
            });
        }
    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        // Tapes are revealed in list order, one per right item. Once currentIdx passes the end,
        // the lookup throws and the catch leaves currentIdx unchanged.
        try
        {
            HCUtils.Show(tapes[currentIdx]);currentIdx++;
        }
        catch (System.Exception)
        {
            return;
        }
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        // Set after base completion so the trap tapes can no longer fail the task.
        isOver = true;
    }
}
