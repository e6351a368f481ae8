/*
 * Opens game panel 7 when the trigger is clicked. The first accepted click also marks the task
 * triggered and starts its game, and later clicks only reopen the panel. A rejected first click
 * calls FailToCLick and leaves isTaskTrigger false, so the next click asks again.
 */
using CustomExtension;
using UnityEngine;

public class AT_IssueTask_PB_DH : AT_IssueTask
{
    protected override void ClickTriggerEle()
    {
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                isTaskTrigger = true;
                triggerEle.TriggerGame();
                MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(7);
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(7);
        }
    }
}
