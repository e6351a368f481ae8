/*
 * Runs a task around a spray mini-game. The NPC click starts the task and arms every element, but
 * element clicks reach an empty ClickAchieveItem. SprayWater calls the game's RandStartPos through
 * a 0.5 s TimeTween. Through a 3 s TimeTween it shows both UV sprites, then hides them, fades both
 * gang sprites in and, if the task had started, shows prop. GetPorp hides prop and completes the
 * task.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_THYW_BELVEVO : AT_IssueTask
{
    [Space(20)]
    public SpriteRenderer gang;
    public SpriteRenderer gang2;
    public SpriteRenderer trigger;
    public HCUvPlay_Sprite hCUvPlay_Sprite;
    public HCUvPlay_Sprite hCUvPlay_Sprite2;
    public GameObject prop;
    public TC_Game4_THYW_BELVEVO tC_Game4_THYW_BELVEVO;

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(true);
            // tempInt copies i so each lambda keeps its own index; a for-loop variable is shared,
            // so capturing i would give every lambda its final value.
            int tempInt = i;
            ATelements[i].ElementContent.AddL_ClickAction(() => { ClickAchieveItem(tempInt); });
        }
    }

    /// <summary>
    /// Element clicks have no effect; completion goes only through GetPorp.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
    }

    public void ClickZhong()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(5);
    }

    /// <summary>
    /// Closing the task also closes the mini-game window.
    /// </summary>
    public override void CloseTask()
    {
        base.CloseTask();
        tC_Game4_THYW_BELVEVO.CloseWindow();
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
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                }, true, ChatOffset.mid);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            // Once the task has started, a click replays the full ShowChat rather than ReShowChat.
            chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
            {
                isChatAni = false;
            }, true, ChatOffset.mid);
        }
    }

    public void GetPorp()
    {
        HCUtils.Hide(prop);
        CompleteTask(Vector3.zero);
    }

    public void SprayWater()
    {
        HCUtils.TimeTween(0.5f, null, delegate 
        {
            tC_Game4_THYW_BELVEVO.RandStartPos(); 
        });
        // isTaskTrigger is read at spray time, so the end delegate uses that value even if it
        // changes during the 3 s.
        bool tempShow = isTaskTrigger;
        HCUtils.TimeTween(3f, delegate 
        {
            HCUtils.Show(hCUvPlay_Sprite.gameObject);
            HCUtils.Show(hCUvPlay_Sprite2.gameObject);
        }, delegate 
        {
            HCUtils.Hide(hCUvPlay_Sprite.gameObject);
            HCUtils.Hide(hCUvPlay_Sprite2.gameObject);
            DOTweenModuleSprite.DOFade(gang, 1, 0.5f);
            DOTweenModuleSprite.DOFade(gang2, 1, 0.5f);
            if (!tempShow) return;
            // Clearing isTaskTrigger sends the next NPC click through the start branch of
            // ClickTriggerEle again.
            isTaskTrigger = false;
            HCUtils.Show(prop);
        });
    }
}
