/*
 * Runs an item hunt in which each collected item flies up, then moves down to its own slot in pos.
 * There it stays with no chat text and no tip effect. Completion still comes from the base
 * counters.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_MXDB_NX : AT_IssueTask
{
    [Space(20)]
    public Transform[] pos;

    protected override void ClickAchieveItem(int clickItemIndex)
    {

        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        // TaskMoveDown starts in the TaskMoveUp callback, so pos needs an entry for every
        // clickable index.
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, true, () =>
        {
            ATelements[clickItemIndex].TaskMoveDown(pos[clickItemIndex].position, () =>
            {
                ATelements[clickItemIndex].Init_Chat(false,"");
                // Only item 5 is set to alpha 1/255, which leaves it almost invisible in its slot.
                if (clickItemIndex == 5)
                {
                    ATelements[clickItemIndex].ElementContent.SprteR.color = new Color (255,255,255,1.0f/255);
                }
                ATelements[clickItemIndex].isShowTipsEffect = false;
            });
        });

        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }
}
