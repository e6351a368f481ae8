/*
 * Two issue tasks drive the new-guide bases. They differ only in panel type, guide step, save flag
 * and which left or right scene objects they dismiss. The first click on the trigger element
 * starts the task and a chat, and later clicks replay that chat. Completing ends the chat and
 * starts a guide step whose callback calls TaskGot. TaskGot pays the gold, saves the base flag and
 * closes the panel that TriggerGame recorded, so TriggerGame must run before TaskGot.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_JNP0 : AT_IssueTask
{
    /// <summary>
    /// Set by TriggerGame and closed by TaskGot.
    /// </summary>
    private Game0_JiNian1_TC tc_comp;
    [InspectorAddTileAndStyle("奖励金币","")]public int getMoney;
    public override void CompleteTask(Vector3 completePos)
    {
        isTaskEnd = true;
        if (chatModel != null)
        {
            chatModel.EndChat();
        }

        triggerEle.TaskEnd(true, "下次再来帮我把！");

        // Without a guide manager, TaskGot is not reached from here, so no gold or flag is
        // granted.
        if(NewGuideMgr.instance != null)
        {
            NewGuideMgr.instance.StartGuide(21, () =>
            {
                TaskGot();
                LevelMananger_NewGuide lv = MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide;
                
                // Dismisses the left-side prompts once the reward is taken: the finger is hidden,
                // the entry box is switched off and the thought object is scaled to zero.
                HCUtils.Hide(lv.leftFinger);
                lv.left_entry.SetBoxState(false);
                lv.think_obj1.localScale = new Vector3(0,0,0);
            });
        }

    }
    public override void TaskGot()
    {
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.GoldCount+= getMoney;
        isTaskGet = true;
        finishElement.Hide();
        finishElement.KillTween();
        triggerEle.TaskFinish();
        // ATBaseMgr_NewGuide reads this flag to skip base item 0. Game0_JiNian1_TC.CloseWindow,
        // run on the next line, reads the base-2 flag to pick the following guide step.
        MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase1 = true;
        tc_comp.CloseWindow();
    }
    protected override void ClickTriggerEle()
    {
        // isChatAni blocks overlapping clicks and is cleared only in the chat's end callback.
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            TriggerTask();

            triggerEle.TriggerGame();
            chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
            // The first view of the task chat lasts 6 seconds; the replay branch below shortens it
            // to 2.
            chatModel.chatStrDuringTime = 6f;
            chatModel.ShowChat(
            triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
            {
                isChatAni = false;
            }, true, chatOffset);
            InitATItem();
            
        }
        else
        {
            chatModel.chatStrDuringTime = 2f;
            chatModel.ReShowChat(triggerEle.ChatPos.position, delegate ()
            {
                isChatAni = false;
            });
        }
    }

    public void TriggerGame(Game0_JiNian1_TC comp)
    {
        this.triggerEle.ElementContent.Click(false);
        tc_comp = comp;
    }

}
/// <summary>
/// Same flow as AT_IssueTask_JNP0 for the second base: guide step 23, the right-side objects and
/// the base-2 flag.
/// </summary>
public class AT_IssueTask_JNP1 : AT_IssueTask
{
    private Game1_JiNian2_TC tc_comp;
    [InspectorAddTileAndStyle("奖励金币","")]public int getMoney;
    public override void CompleteTask(Vector3 completePos)
    {
        isTaskEnd = true;
        if (chatModel != null)
        {
            chatModel.EndChat();
        }

        triggerEle.TaskEnd(true, "下次再来帮我把！");

        if(NewGuideMgr.instance != null)
        {
            NewGuideMgr.instance.StartGuide(23, () =>
            {
                TaskGot();
                LevelMananger_NewGuide lv = MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide;
                
                HCUtils.Hide(lv.rightFinger);
                lv.right_entry.SetBoxState(false);
                lv.think_obj2.localScale = new Vector3(0,0,0);
            });
        }
    }
    public override void TaskGot()
    {
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.GoldCount+= getMoney;
        isTaskGet = true;
        finishElement.Hide();
        finishElement.KillTween();
        triggerEle.TaskFinish();
        // Game0_JiNian1_TC.CloseWindow checks this flag to choose guide step 24 and the scene load
        // over step 25.
        MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase2 = true;
        tc_comp.CloseWindow();
    }
    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            TriggerTask();

            triggerEle.TriggerGame();
            chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
            chatModel.chatStrDuringTime = 6f;
            chatModel.ShowChat(
            triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
            {
                isChatAni = false;
            }, true, chatOffset);
            InitATItem();
            
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, delegate ()
            {
                isChatAni = false;
            });
        }
    }

    public void TriggerGame(Game1_JiNian2_TC comp)
    {
        this.triggerEle.ElementContent.Click(false);
        tc_comp = comp;
    }

}
