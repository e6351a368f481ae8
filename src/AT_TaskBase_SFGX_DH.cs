/// <summary>
/// 密码宝箱任务：密码解开(TC_Game5_ShenFanGouXiang_DH)后宝箱打开，出现纪念品，点击纪念品收集
/// </summary>
public class AT_TaskBase_SFGX_DH : AT_TaskBase
{
    public void OpenBaoXiang()
    {
        // 解开即接取并完成任务（物品栏拒绝时不给纪念品），纪念品 1 秒后出现在原处
        if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
        {
            TriggerTask();
            // The completion effect anchors at finishElement's position.
            CompleteTask(finishElement.transform.position);
        }
        else
            FailToCLick();
    }
}
