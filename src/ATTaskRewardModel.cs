using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务完成后NPC的奖励对话框（对象池）：展示纪念品，纪念品被领取后自动关闭
/// </summary>
public class ATTaskRewardModel : PoolCaCheElement
{
    public Text txt_Chat;
    [InspectorLabelChange("纪念品展示位置", true)]
    public Transform itemPos;
    public float offsetX = 1f;

    private AT_TaskBase info;
    private AT_CollectElement element;
    private TweenCallback chatEnd;

    public void ShowModel(AT_TaskBase _info, Vector3 pos, AT_CollectElement _element, TweenCallback _chatEnd, ChatOffset chatOffset)
    {
        info = _info;
        element = _element;
        chatEnd = _chatEnd;
        transform.position = pos + NormalChatModel.GetOffset(chatOffset, offsetX);
        AT_IssueTask issueTask = info as AT_IssueTask;
        // Only issue tasks carry reward dialogue. Other tasks get an empty bubble.
        txt_Chat.text = issueTask != null ? issueTask.rewardTankWord : "";
        element.transform.position = itemPos.position;
        transform.localScale = Vector3.zero;
        transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
        element.Show();
    }

    private void Update()
    {
        // This polls every frame and closes itself as soon as the task reports its achievement
        // finished.
        if (info != null && info.GetAchieveIsFinish())
            EndModel();
    }

    /// <summary>
    /// 关闭奖励框，回调并回收
    /// </summary>
    public void EndModel()
    {
        // A null info means the model has already ended. This guard stops Update and outside
        // callers from ending it twice.
        if (info == null)
            return;
        info = null;
        element = null;
        // The callback is taken and cleared before recycling, so it fires once, after the model is
        // back in the pool.
        TweenCallback end = chatEnd;
        chatEnd = null;
        InPool();
        end?.Invoke();
    }
}
