/*
 * Runs a relay task over six items in a shuffled order. An accepted trigger click gives every item
 * the same bubble text, shuffles the order and shows the small fire at the first index. It also
 * registers a click only on that item. Each item click adds progress, hides that small fire, shows
 * the next one and registers the next item. Completion shows the big fire, as does a level handler
 * when achievement flag 2 is complete.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

//圣火行馆
public class AT_IssueTask_SHHH_BJ : AT_IssueTask
{
    [Space(20)]
    public GameObject huo_big;
    public GameObject[] huo_small;

    /// <summary>
    /// The visiting order of item indices, which is reshuffled by InitGame.
    /// </summary>
    int[] randomArray = { 0, 1, 2, 3, 4, 5 };
    /// <summary>
    /// The number of relay clicks so far, which is also the position in randomArray of the item
    /// expected next.
    /// </summary>
    int clickTimes = 0;

    private void Start()
    {
        // Every small fire starts hidden, and only the current relay holder's fire is shown.
        for (int i = 0; i < huo_small.Length; i++)
            HCUtils.Hide(huo_small[i]);

        LevelSceneMananger.Instance.AddLevelCommomHandel(() =>
        {
            if (LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo()[2])
                HCUtils.Show(huo_big);
        });

    }

    private void InitGame()
    {
        for (int i = 0; i < randomArray.Length; i++)
        {
            // Unity's integer Random.Range excludes the upper bound, giving 0 to 5. Each slot
            // swaps with any slot, including itself.
            int randomIndex = Random.Range(0, randomArray.Length);
            int temp = randomArray[i];
            randomArray[i] = randomArray[randomIndex];
            randomArray[randomIndex] = temp;
        }
        HCUtils.Show(huo_small[randomArray[0]]);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        HCUtils.Show(huo_big);
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;

        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => isChatAni = false, true, ChatOffset.mid);

                for (int i = 0; i < ATelements.Count; i++)
                    ATelements[i].Init_Chat(true, "圣火还没有传递到我");

                InitGame();
                
                // The lambda reads the field clickTimes when it is clicked, not now. At that
                // moment clickTimes points at the item the lambda was registered on.
                ATelements[randomArray[clickTimes]].ElementContent.SetL_ClickAction(() => ClickAchieveItem(randomArray[clickTimes]));
            }
            else
                FailToCLick();
            return;
        }

        chatModel.ReShowChat(triggerEle.ChatPos.position, () => isChatAni = false);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // The increment comes first, so randomArray[clickTimes] below names the next item.
        clickTimes++;

        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        //关闭该成就点击
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);

        AddTaskInfo();
        LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());

        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);

        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);

        if (isEleShowEffect)
            ATelements[clickItemIndex].ShowEffect();

        // For example, the first click sets clickTimes to 1, so the block hides the clicked fire
        // and shows and registers randomArray[1]. On the sixth click clickTimes is 6, so the block
        // is skipped and randomArray is not read at index 6.
        if(clickTimes <= 5)
        {
            //摧毁当前小的，发出下一个小的
            HCUtils.Hide(huo_small[clickItemIndex]);
            HCUtils.Show(huo_small[randomArray[clickTimes]]);
            
            if(clickTimes > 0)
                ATelements[randomArray[clickTimes]].ElementContent.SetL_ClickAction(() => ClickAchieveItem(randomArray[clickTimes]));
        }
        

        //终止条件
        if (nowCount == setCount && setCount != 0)
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
    }

}
