/*
 * Runs a tap-to-light task. Each item click disables that item's box, adds progress, refreshes the
 * bubble and swaps the item's object for the lit object at the same index. The task completes when
 * nowCount reaches a nonzero setCount. A level handler re-applies the lit look for every index
 * when achievement flag 10 is already complete.
 */
using DG.Tweening;
using UnityEngine;

//点红对-判断
public class AT_IssueTask_GD_BJ : AT_IssueTask
{
    [Space(20)]
    public GameObject[] gd_liang;

    private void Start()
    {
        LevelSceneMananger.Instance.AddLevelCommomHandel(() =>
        {
            // This restores the finished state by hiding every item and showing its lit
            // counterpart.
            if (LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo()[10])
            {
                for (int i = 0; i < gd_liang.Length; i++)
                {
                    HCUtils.Show(gd_liang[i]);
                    HCUtils.Hide(ATelements[i].MainObj);
                }
            }
        });
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        ATelements[clickItemIndex].ElementContent.SetBoxState(false);

        AddTaskInfo();
        LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());

        chatModel.FlashChatStr(triggerChatStr, GetChatStr(),true);

        // The item is hidden and its lit object shown right away, with no movement tween.
        HCUtils.Hide(ATelements[clickItemIndex].MainObj);
        HCUtils.Show(gd_liang[clickItemIndex]);

        //终止条件
        if (nowCount == setCount && setCount != 0)
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
    }
}
