using UnityEngine;

/// <summary>
/// 风沙塔弹窗：AT_IssueTask_FSS_DH 完成后显示雕像头部
/// </summary>
public class TC_Game4_2_FengShaTa_DH : BaseGamePanel
{
    public GameObject diaoxiang_head;
}
