using UnityEngine;

/// <summary>
/// 石环小游戏任务：点击入口打开2号小游戏面板，面板完成后显示奖励，领取后入口不再打开
/// </summary>
public class AT_BaseTask_GHS_TT : AT_TaskBase
{
    public ElementContent button;

    private void Start()
    {
        button.SetL_ClickAction(() =>
        {
            // Once the reward has been taken, the entry no longer opens panel 2.
            if (isTaskGet)
            {
                return;
            }
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        });
    }
}
