/*
 * Keeps one interactable hidden until its issue task is accepted. Once it is shown, clicking it
 * opens game panel 1 through the level manager.
 */
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using UnityEngine.UI;

public class AT_IssueTask_TXS_LJS : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;
    void Start()
    {
        HCUtils.Hide(elementContent.gameObject);
        elementContent.AddL_ClickAction(() => 
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
    }

    
    void Update()
    {
        
    }

    /// <summary>
    /// On the first accepted click, InitATItem runs and the panel opener is revealed. Later clicks
    /// only replay the chat.
    /// </summary>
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
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, "", () => { isChatAni = false; }, true, ChatOffset.mid);

                InitATItem();
                HCUtils.Show(elementContent.gameObject);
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

    
}
