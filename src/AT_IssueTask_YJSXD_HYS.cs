/*
 * Runs a tapping game. Once the collect box accepts the trigger, every element is armed with its
 * box off and told to Play, and the score and skip button appear. Each click on an element whose
 * colorIndex is 1 adds to count, and the tenth such click stops all elements and completes the
 * task. Clicking any other colour stops everything and opens a fail window. From there, GameAgain
 * restarts play with count 0, while CloseGame hides the score and fails the task. isTrigger is set
 * while the game runs and cleared on completion or fail.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_YJSXD_HYS : AT_IssueTask
{
    [Space(20)]
    //随机红绿
    public Sprite[] redAndGreenSpr;
    private int randomIndex;
    //计分器
    private int count;
    public GameObject scoreObj;
    public Text score;
    public TC_Game3_YJSXD_HYS tc_YJSXD;

    [HideInInspector]
    public bool isTrigger;

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);
            ATelements[i].InitControlAndID(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(false);
            // Copying the index keeps each lambda bound to its own element.
            ATelements[i].ElementContent.SetL_ClickAction(() => ClickAchieveItem(temp));
        }
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }
                    , true, chatOffset);


                InitATItem();
                // Play starts on every element only after InitATItem has bound their click
                // actions.
                for(int i=0;i<ATelements.Count;i++)
                {
                    ((AT_TaskItem_YSJXD_HYS)ATelements[i]).Play();
                }

                HCUtils.Show(scoreObj);
                HCUtils.Show(tc_YJSXD.skipButton.gameObject);
                isTrigger = true;
                // obj_Close is hidden while the game runs and shown again by CloseGame or a
                // successful TaskGot.
                HCUtils.Hide(tc_YJSXD.obj_Close);
            }
            else
            {
                FailToCLick();
                return;
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        // The box is switched off before scoring, so a second click on the same element cannot
        // count twice.
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        if (((AT_TaskItem_YSJXD_HYS)ATelements[clickItemIndex]).colorIndex == 1)
        {
            count++;
            score.text = count.ToString();
            // Example: count goes 1, 2, … and on the tenth colorIndex-1 click all elements stop
            // and CompleteTask runs. A wrong click never lowers the count; it stops the game
            // instead.
            if (count == 10)
            {
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ((AT_TaskItem_YSJXD_HYS)ATelements[i]).Stop();
                }

                CompleteTask(Vector3.zero);
            }
        }
        else
        {
            // A wrong colour stops all elements first, so nothing keeps running behind the fail
            // window.
            for (int i = 0; i < ATelements.Count; i++)
            {
                ((AT_TaskItem_YSJXD_HYS)ATelements[i]).Stop();
            }
            // The skip button is hidden during the fail dialogs and shown again by GameAgain.
            if (tc_YJSXD.skipButton.gameObject.activeSelf)
                HCUtils.Hide(tc_YJSXD.skipButton.gameObject);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
             {
                 MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "这次一定能成功！", achievementID);
             }
                 , "别点红色！", achievementID);
        }
    }

    private void CloseGame()
    {
        HCUtils.Hide(scoreObj);
        // count and the score text are reset together so the display matches the counter.
        count = 0;
        score.text = count.ToString();
        HCUtils.Show(tc_YJSXD.obj_Close);
        TaskManualFail();
        isTrigger = false;
    }

    private void GameAgain()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ((AT_TaskItem_YSJXD_HYS)ATelements[i]).Play();
        }
        // The restart resets the counter after Play, so a new run begins from 0 on screen and in
        // count.
        count = 0;
        score.text = count.ToString();
        HCUtils.Show(tc_YJSXD.skipButton.gameObject);
    }

    private void RandomRedAndGreen()
    {
        randomIndex = UnityEngine.Random.Range(0, 2);
        //显示的下标
        int tempIndex = UnityEngine.Random.Range(0, ATelements.Count);
        //显示红色或者绿色
        ATelements[tempIndex].ElementContent.SprteR.sprite = redAndGreenSpr[randomIndex];
        ATelements[tempIndex].ElementContent.SetBoxState(true);

        ATelements[tempIndex].ElementContent.SprteR.DOFade(1, 0.5f).OnComplete(() =>
        {
            ATelements[tempIndex].ElementContent.SprteR.DOFade(0, 0.5f).SetDelay(0.2f).OnComplete(() =>
            {
                ATelements[tempIndex].ElementContent.SetBoxState(false);
            });
        });
    }

    public override void CompleteTask(Vector3 completePos)
    {
        // Both the tenth correct click and Skip arrive here; completion hides obj_Close and the
        // skip button and clears isTrigger.
        base.CompleteTask(completePos);
        HCUtils.Hide(tc_YJSXD.obj_Close);
        isTrigger = false;
        if (tc_YJSXD.skipButton.gameObject.activeSelf)
            HCUtils.Hide(tc_YJSXD.skipButton.gameObject);
    }

    public void Skip()
    {
        // Skip stops every element before completing, whatever the current score.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ((AT_TaskItem_YSJXD_HYS)ATelements[i]).Stop();
        }
        CompleteTask(Vector3.zero);
    }

    public override void TaskGot()
    {
        Debug.Log("任务物品收集");
        // obj_Close is shown and isTaskGet is set only if the collect box accepts the item.
        if (!MonoSingleton<LevelSceneMananger>.Instance.CollectBox.GotAchieveItem(this))
        {
            Debug.Log("收集失败！");
            return;
        }

        Debug.Log("收集成功！");
        HCUtils.Show(tc_YJSXD.obj_Close);
        isTaskGet = true;

        finishElement.Hide();
        finishElement.KillTween();
    }
}
