/*
 * Every task-item click opens game panel 1 instead of the base item handling.
 */
using UnityEngine;

public class AT_IssueTask_TSGHM_HYS : AT_IssueTask
{
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
    }
}
