using UnityEngine;

/// <summary>
/// 景泰蓝最后一步（点蓝）小游戏面板：完成后弹成功界面，关闭面板，隐藏店铺，任务完成；任务超时则直接关闭
/// </summary>
public class TC_Game2_JTLDL_BJ : JtlStagePanel
{
    protected override void StageOver()
    {
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            HCUtils.Hide(aT_IssueTask_JTL_BJ.elementContent_JTL.gameObject);
            aT_IssueTask_JTL_BJ.CompleteTask(Vector3.zero);
        }, aT_IssueTask_JTL_BJ.achievementID);
    }

    public void GameFail()
    {
        CloseWindow();
    }
}
