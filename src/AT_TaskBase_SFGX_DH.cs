/// <summary>
/// 密码宝箱任务：密码解开(TC_Game5_ShenFanGouXiang_DH)后宝箱打开，出现纪念品，点击纪念品收集
/// </summary>
public class AT_TaskBase_SFGX_DH : AT_TaskBase
{
    public void OpenBaoXiang()
    {
        finishElement.Show();
    }
}
