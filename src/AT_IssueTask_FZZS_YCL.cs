/*
 * On init the first task element is shown; clicking any task item plays the click sound and opens
 * game panel 2 through the level scene manager.
 */
using UnityEngine;

public class AT_IssueTask_FZZS_YCL : AT_IssueTask
{
    public override void InitTask()
    {
        base.InitTask();
        HCUtils.Show(ATelements[0].gameObject);
    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
    }
}
