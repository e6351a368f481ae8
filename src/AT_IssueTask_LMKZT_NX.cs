/*
 * Runs a matching game over at most eight items. The first click reveals an item by swapping in
 * its entry from sprites. The second click either pairs it with the item four indices away,
 * cancels on the same item, or fails. A pair collects both items at once, counting two toward the
 * base nowCount, and completion is checked after both are counted.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class AT_IssueTask_LMKZT_NX : AT_IssueTask
{
    /// <summary>
    /// Original sprites captured at setup, indexed like ATelements, so revealed items can be turned
    /// back. Its size of 8 caps the item count.
    /// </summary>
    Sprite[] _sprites = new Sprite[8];

    [Space(20)]
    public Sprite[] sprites;

    /// <summary>
    /// Item revealed by the first click; meaningful while clickTimes is 1.
    /// </summary>
    int nowClickIndex = 0;
    int clickTimes = 0;

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.SetLocalPositionZ(-4.0f);
            ATelements[i].InitControlAndID(this);
            int temp = i;
            ATelements[temp].ElementContent.SetBoxState(true);
            ATelements[temp].ElementContent.SetL_ClickAction(() => {
                ClickAchieveItem(temp);
            });
            _sprites[i] = ATelements[i].ElementSprite;
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (clickTimes == 1)
        {
            // Partners differ by exactly 4, e.g. 1 and 5, or 6 and 2.
            if (clickItemIndex == nowClickIndex - 4 || clickItemIndex == nowClickIndex + 4)
            {
                Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
                ATelements[clickItemIndex].ElementContent.SetBoxState(false);
                AddTaskInfo();
                MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
                chatModel.FlashChatStr(triggerChatStr, GetChatStr());
                ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);
                if (isEleShowEffect)
                {
                    ATelements[clickItemIndex].ShowEffect();
                }
                ATelements[nowClickIndex].ElementContent.SetBoxState(false);
                AddTaskInfo();
                MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
                chatModel.FlashChatStr(triggerChatStr, GetChatStr());
                ATelements[nowClickIndex].TaskMoveUp(Vector3.zero, false, null);
                if (isEleShowEffect)
                {
                    ATelements[nowClickIndex].ShowEffect();
                }
                if (nowCount == setCount && setCount != 0)
                {
                    CompleteTask(ATelements[clickItemIndex].ChatPos.position);
                }

                clickTimes = 0;
                nowClickIndex = 0;
            }
            else if (clickItemIndex == nowClickIndex)
            {
                // Clicking the revealed item again restores its original sprite and starts over.
                ATelements[nowClickIndex].ElementSprite = _sprites[clickItemIndex];
                clickTimes = 0;
                nowClickIndex = 0;
            }
            else
            {
                // Any other item opens the fail window and turns the revealed item back.
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail, "要找到相应的旗子哦", achievementID);
                ATelements[nowClickIndex].ElementSprite = _sprites[nowClickIndex];
            }

        }
        else
        {
            ATelements[clickItemIndex].ElementSprite = sprites[clickItemIndex];
            nowClickIndex = clickItemIndex;
            clickTimes++;
        }
    }
}
