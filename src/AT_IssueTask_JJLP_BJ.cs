/*
 * Runs a task where each clicked item flies to its own slot in pos and is restyled on arrival.
 * Items 0, 1 and 3 get a near-transparent colour, item 2 is scaled by 1.4 with sorting order 26,
 * and item 4 is scaled by 1.5. A level handler applies the same layout and styling at once when
 * achievement flag 0 is complete. Both places hold identical per-index rules, so a change to one
 * must be copied to the other.
 */
using DG.Tweening;
using UnityEngine;

//京剧脸谱-判断
public class AT_IssueTask_JJLP_BJ : AT_IssueTask
{
    [Space(20)]
    public Transform[] pos;

    private void Start()
    {
        LevelSceneMananger.Instance.AddLevelCommomHandel(() =>
        {
            if (LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo()[0])
            {
                for (int i = 0; i < pos.Length; i++)
                {
                    // This restore path moves items instantly, while ClickAchieveItem tweens them
                    // there.
                    ATelements[i].transform.position = pos[i].position;
                    if (i == 0 || i == 1 || i == 3)
                        ATelements[i].ElementContent.SprteR.color = new Color(255, 255, 255, 0.003921569f);
                    if (i == 2)
                    {
                        ATelements[i].ElementContent.transform.localScale = Vector3.one * 1.4f;
                        ATelements[i].ElementContent.SprteR.sortingOrder = 26;
                    }
                    if (i == 4)
                        ATelements[i].ElementContent.transform.localScale = Vector3.one * 1.5f;
                }
            }
        });
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        AddTaskInfo();
        LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());

        chatModel.FlashChatStr(triggerChatStr, GetChatStr(),true);

        // Styling runs in the tween callback, so it shows only after the item lands. The item's
        // bubble is also cleared there.
        ATelements[clickItemIndex].TaskMoveUp(pos[clickItemIndex].position, true, () => 
        {
            ATelements[clickItemIndex].Init_Chat(false, "");

            if (clickItemIndex == 0 || clickItemIndex == 1 || clickItemIndex == 3)
                ATelements[clickItemIndex].ElementContent.SprteR.color = new Color(255, 255, 255, 0.003921569f);

            if (clickItemIndex == 2)
            {
                ATelements[clickItemIndex].ElementContent.transform.localScale = Vector3.one * 1.4f;
                ATelements[clickItemIndex].ElementContent.SprteR.sortingOrder = 26;
            }

            if (clickItemIndex == 4)
                ATelements[clickItemIndex].ElementContent.transform.localScale = Vector3.one * 1.5f;

            ATelements[clickItemIndex].isShowTipsEffect = false;
        });

        if(isEleShowEffect)
            ATelements[clickItemIndex].ShowEffect();

        //终止条件
        if (nowCount == setCount && setCount != 0)
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        
    }
}
