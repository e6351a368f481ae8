/*
 * Collects two kinds of item for a trigger character whose chat line shows progress for each kind.
 * The first trigger click asks the collect box to accept the task. If it is accepted, the task
 * starts, the chat text is built and shown, and the items are laid out; otherwise FailToCLick
 * runs. Later trigger clicks replay the chat. Each item click hides the item, updates the shared
 * counts and refreshes the chat. It completes the task once nowCount equals a nonzero setCount.
 * isChatAni blocks trigger clicks while a chat animation plays.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_YZGQJ_NX : AT_IssueTask
{
    /// <summary>
    /// Found counts per kind: slot 0 for item indices 0 to 2, slot 1 for index 3 and above. Each is
    /// shown against a target of 3.
    /// </summary>
    private int[] count_ele = new int[2];

        protected override void ClickTriggerEle()
        {
            // isChatAni is cleared only by the chat callbacks, so a second click during the
            // animation is ignored.
            if (isChatAni)
                return;
            isChatAni = true;

            if (!isTaskTrigger)
            {
                bool isAccepted = LevelSceneMananger.Instance.CollectBox.ClickATTask(this,
                    GetTaskCountInfo(false));
                if (isAccepted)
                {
                    TriggerTask();
                    triggerEle.TriggerGame();

                    // SetStr must run before ShowChat so that triggerChatStr holds the current
                    // counts.
                    SetStr();
                    chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);

                    chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(),
                        () =>
                        {
                            isChatAni = false;
                        }, false, chatOffset);
                    InitATItem();
                }
                else
                    FailToCLick();
            }
            else
            {
                chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false;});
            }
        }

        protected override void ClickAchieveItem(int clickItemIndex)
        {
            //播放搜寻的声音
            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
            ATelements[clickItemIndex].ElementContent.SetBoxState(false);
            AddTaskInfo();
            LevelSceneMananger.Instance.CollectBox.ClickATTask(
                this,
                GetTaskCountInfo(false)
            );
            SetTaskInfo(clickItemIndex);
            SetStr();
            chatModel.FlashChatStr(triggerChatStr, GetChatStr());
            ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
            if (isEleShowEffect)
            {
                ATelements[clickItemIndex].ShowEffect();
            }

            // The setCount != 0 check stops completion while no target is set.
            if (nowCount == setCount && setCount != 0)
            {
                CompleteTask(ATelements[clickItemIndex].ChatPos.position);
            }
        }

        void SetTaskInfo(int index)
        {
            if (index < 3)
            {
                count_ele[0]++;
            }
            else
            {
                count_ele[1]++;
            }
        }

        void SetStr()
        {
            var strEle1 = HCUtils.AddRichColor(count_ele[0] + "/" + 3, "8C1111");
            var strEle2 = HCUtils.AddRichColor(count_ele[1] + "/" + 3, "8C1111");
            // Slot 1's count is placed before slot 0's count in the text.
            triggerChatStr = "来到我的地盘，得\n帮我做点事，找到\n柳叶镖" + strEle2 + "、柳叶\n刀" + strEle1 + "，给我。";
        }
}
