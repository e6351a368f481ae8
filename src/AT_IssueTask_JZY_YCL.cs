/*
 * Runs a two-stage task. First, eight items are collected, and the frame sprite advances one step
 * each time. Then two bubbles are enabled, and clicking either one resolves the outcome from
 * tempRand, not from which bubble was chosen. A value above 2 completes the task. Otherwise a fail
 * window leads to a retry, and GameAgain adds 3 to tempRand so that the next choice always
 * succeeds.
 */
using UnityEngine;
using HyBrid;

public class AT_IssueTask_JZY_YCL : AT_IssueTask
{
    [Space(20)]
    public Sprite clickBubble;
    public Sprite[] bubble;

    public Sprite startPerson;
    public Sprite endPersonA;
    public Sprite endPersonB;

    public Sprite[] frameSpr;
    /// <summary>
    /// Starts at 0. InitTask uses one sprite and each of the eight collections uses another, so
    /// frameSpr needs at least nine entries.
    /// </summary>
    private int sprIndex = 0;

    public SpriteRenderer frame;

    public HCUvPlay_Sprite hCUvPlay_Sprite;
    private int tempRand;

    public AT_TaskItem[] aT_ClickBubble;

    public override void InitTask()
    {
        base.InitTask();

        // Forces the target to eight items, whatever the base class set.
        setCount = 8;
        // Range(0, 6) gives 0 to 5, so the first bubble choice succeeds for 3, 4 or 5.
        tempRand = Random.Range(0, 6);

        frame.sprite = frameSpr[sprIndex++];
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        else
        {
            isChatAni = true;
        }

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(isClickEle)))
            {
                TriggerTask();

                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, chatOffset);
                InitATItem();
                // Each item cast must be an AT_TaskItem_JZY_YCL, or the cast throws.
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ((AT_TaskItem_JZY_YCL)ATelements[i]).IsActive();
                }
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        ATelements[clickItemIndex].ElementContent.SetBoxState(false);

        AddTaskInfo();

        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(isClickEle));
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);

        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }

        frame.sprite = frameSpr[sprIndex++];

        if (nowCount == setCount && setCount != 0)
        {
            // With every item collected, the chat switches to the bubble question and the counter
            // display is turned off. The bubbles only become clickable once this chat finishes.
            triggerChatStr = "鱼饵收集好了能钓鱼了！选择哪边能钓出来特别的鱼呢？";
            isShowCount = false;
            chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => 
            {
                isChatAni = false;
                aT_ClickBubble[0].ElementContent.SetBoxState(true);
                aT_ClickBubble[1].ElementContent.SetBoxState(true);
            }, true, chatOffset);
        }
    }

    public void ClickBubble(int index)
    {
        // Only the clicked bubble changes sprite. Both are then disabled so the outcome cannot be
        // resolved twice.
        aT_ClickBubble[index].ElementContent.SprteR.sprite = clickBubble;

        for (int i = 0; i < aT_ClickBubble.Length; i++)
        {
            aT_ClickBubble[i].ElementContent.SetBoxState(false);
        }

        // The bubble index does not matter. For example, a tempRand of 1 fails, GameAgain raises
        // it to 4, and the next click succeeds.
        if (tempRand > 2)
        {
            // Both the second UV frame and the end sprite are set, so the animation ends on the
            // chosen result pose.
            hCUvPlay_Sprite.uvs[1] = endPersonA;
            hCUvPlay_Sprite.endSprite = endPersonA;
            hCUvPlay_Sprite.PlayUv();
            
            CompleteTask(Vector3.zero);
        }
        else
        {
            hCUvPlay_Sprite.uvs[1] = endPersonB;
            hCUvPlay_Sprite.endSprite = endPersonB;
            hCUvPlay_Sprite.PlayUv();

            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(
                () =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "再来试试吧，一定能钓出不一般的鱼！", achievementID);
                }, "钓到了普通的小鱼，不是大爷想要的鱼……", achievementID);
        }
    }

    private void GameAgain()
    {
        triggerEle.ElementContent.SprteR.sprite = startPerson;

        // Only the first two bubbles are restored, and bubble must hold at least two sprites.
        for (int i = 0; i < 2; i++)
        {
            aT_ClickBubble[i].ElementContent.SetBoxState(true);
            aT_ClickBubble[i].ElementContent.SprteR.sprite = bubble[i];
        }

        tempRand += 3;
    }

    private void CloseGame()
    {
        TaskManualFail();
    }
}
