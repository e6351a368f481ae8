/*
 * Two-item issue task tied to the mini-game panel tC_Game0_ZXSL_NX. InitATItem sets up two items.
 * Clicking item 0 counts it, lets the panel's moonlight take clicks, and shows a tip; item 1 only
 * counts. Trigger and item clicks follow an accept, chat and count flow in which each kind is
 * counted out of 1. A timeout sets taskFail, which the panel checks before re-opening the trigger
 * or revealing the moonlight. Timeout and completion both restore the panel's chat through
 * TaskOver. CloseTrigger and OpenTrigger let the panel disable the trigger while its moon window
 * is open.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_ZXSL_NX : AT_IssueTask
{
    /// <summary>
    /// Found counts: slot 0 for item 0 and slot 1 for any other index. Each is shown out of 1.
    /// </summary>
    private int[] count_ele = new int[2];
        [Space(20)] public ElementContent elementContent;

        private void Start()
        {
            // Clicking elementContent opens game panel 0.
            elementContent.AddL_ClickAction(() => { MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0); });
        }

        public TC_Game0_ZXSL_NX tC_Game0_ZXSL_NX;
        [HideInInspector] public bool taskFail;

        protected override void InitATItem()
        {
            HCUtils.SetLocalPositionZ(ATelements[0].transform, -4f);
            ATelements[0].InitControlAndID(this);
            ATelements[0].ElementContent.SetBoxState(true);
            // Item 0's click action also calls ClickJinGuZhou, which lets the moon button on the
            // panel take clicks and marks the next panel open for the extra chat.
            ATelements[0].ElementContent.SetL_ClickAction(() =>
            {
                ClickAchieveItem(0);
                tC_Game0_ZXSL_NX.ClickJinGuZhou();
                MonoSingleton<TipsMgr>.Instance.GetTipsFc()
                    .OpenWindow("月光宝盒的线索好像出现在了客栈里", true);
            });

            HCUtils.SetLocalPositionZ(ATelements[1].transform, -4f);
            ATelements[1].InitControlAndID(this);
            ATelements[1].ElementContent.SetBoxState(true);
            ATelements[1].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(1); });
        }

        protected override void ClickTriggerEle()
        {
            if (isChatAni)
                return;
            // Set before the accept check; only the chat callbacks clear it, so a click on an
            // accepted task is ignored until the chat finishes.
            isChatAni = true;

            if (!isTaskTrigger)
            {
                bool isAccepted = LevelSceneMananger.Instance.CollectBox.ClickATTask(this,
                    GetTaskCountInfo(false));
                if (isAccepted)
                {
                    TriggerTask();
                    triggerEle.TriggerGame();

                    // SetStr runs before ShowChat so the first chat already shows both counts.
                    SetStr();
                    chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);

                    chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(),
                        () =>
                        {
                            isChatAni = false;
                        }, false, ChatOffset.mid);
                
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

            // The task completes only when nowCount equals a nonzero setCount.
            if (nowCount == setCount && setCount != 0)
            {
                CompleteTask(ATelements[clickItemIndex].ChatPos.position);
            }
        }

        void SetTaskInfo(int index)
        {
            if (index < 1)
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
            var strEle1 = HCUtils.AddRichColor(count_ele[0] + "/" + 1, "8C1111");
            var strEle2 = HCUtils.AddRichColor(count_ele[1] + "/" + 1, "8C1111");
            triggerChatStr = "师父还在等我，\n先帮我找找金箍\n咒" + strEle1 + "，再帮我找\n找月光宝盒吧" + strEle2 + "\n，我要回去。";
        }

        /// <summary>
        /// Runs the base timeout and then sets taskFail. The panel's moon-window close, OverSmallTC
        /// and OpenGameWindow check this flag to skip their success steps.
        /// </summary>
        public override void TaskTimeOut()
        {
            base.TaskTimeOut();
            taskFail = true;
            
                tC_Game0_ZXSL_NX.TaskOver();
        }

        public override void CompleteTask(Vector3 completePos)
        {
            base.CompleteTask(completePos);

                // On completion the panel's close button is hidden; TaskGot shows it again.
                HCUtils.Hide(tC_Game0_ZXSL_NX.obj_Close);
             
                tC_Game0_ZXSL_NX.TaskOver();
        }

        public override void TaskGot()
        {
            base.TaskGot();
            
                HCUtils.Show(tC_Game0_ZXSL_NX.obj_Close);
            
        }

        /// <summary>
        /// Called by the panel while the moon window is open, so the trigger's box and icon are
        /// disabled until OpenTrigger turns both back on.
        /// </summary>
        public void CloseTrigger()
        {
            triggerEle.ElementContent.SetBoxState(false);
            triggerEle.TaskIconElement.SetBoxState(false);
        }

        public void OpenTrigger()
        {
            triggerEle.ElementContent.SetBoxState(true);
            triggerEle.TaskIconElement.SetBoxState(true);
        }
}
