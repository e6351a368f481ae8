/*
 * Runs a find task for a carrying pole that ends through dialogue. The first trigger click starts
 * the task and turns off item 0. Later trigger clicks reshow the request chat and make the trigger
 * element cycle through three replies; the task completes after the third reply closes. The
 * biandan object appears when the task completes, or at load when saved data says it already did.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_MB_TT : AT_IssueTask
{
    public Transform biandan;
    int clickTotalTimes;
    string[] chatStrs = new string[]
    {
        "扁担你找到了？",
        "让你找扁担，找我干嘛？",
        "原来扁担在我背上啊？"
    };
    bool isClick;
    private void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    private void OnLevelDataLoaded()
    {
        // Index 10 of the saved completion flags is the flag this task reads; when it is set, the
        // pole is shown without replaying the task.
        if(MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[10])
        {
            HCUtils.Show(biandan);
        }
    }
    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; },true,chatOffset);
                InitATItem();
            }
            else
                FailToCLick();
            // Runs on both branches, so item 0 stops taking clicks even when the collect box
            // refuses the task.
            ATelements[0].ElementContent.SetBoxState(false);
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });

            //添加触发元素上限
            triggerEle.ElementContent.SetL_ClickAction(()=> {
                if (isClick) return;
                isClick = true;
                var model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
                model.chatStrDuringTime = 2;
                model.SetCutTextState(true);
                model.ShowChat(triggerEle.ChatPos.position, chatStrs[clickTotalTimes], (modle)=> 
                {
                    modle.InPool(0);
                    isClick = false;
                    clickTotalTimes++;
                    if (clickTotalTimes >= 3)
                    {
                        ATelements[0].TaskMoveUp(Vector3.zero);
                        if (isEleShowEffect)
                            ATelements[0].ShowEffect();
                        CompleteTask(Vector3.zero);
                    }
                }, null, 0);
            });
        }
    }
    public override void CompleteTask(Vector3 completePos)
    {
        // Base completion runs first, then the pole appears.
        base.CompleteTask(completePos);
        HCUtils.Show(biandan);
    }

    
}
