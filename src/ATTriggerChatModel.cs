using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 发布任务NPC的对话气泡（对象池），显示任务要求和收集进度
/// </summary>
public class ATTriggerChatModel : PoolCaCheElement
{
    public Text txt_Chat;
    public float offsetX = 1f;
    public float chatStrDuringTime = 4f;
    public int oneLineMaxStrCount = 10;

    private string headStr = "";
    private string countStr = "";
    private bool isAutoCut = true;
    /// <summary>
    /// The offset is kept so ReShowChat reuses the side chosen in ShowChat.
    /// </summary>
    private Vector3 offset;
    private TweenCallback chatEnd;
    private Tween timeTween;

    public void ShowChat(Vector3 pos, string head, string count, TweenCallback _chatEnd, bool _isAutoCut = true, ChatOffset chatOffset = ChatOffset.mid)
    {
        offset = NormalChatModel.GetOffset(chatOffset, offsetX);
        isAutoCut = _isAutoCut;
        SetStr(head, count);
        ReShowChat(pos, _chatEnd);
    }

    /// <summary>
    /// 在pos处再次弹出当前对话，持续 chatStrDuringTime 秒后隐藏并回调
    /// </summary>
    public void ReShowChat(Vector3 pos, TweenCallback _chatEnd)
    {
        // Ending the previous showing fires its pending callback before the new one replaces it.
        FinishShow();
        chatEnd = _chatEnd;
        transform.position = pos + offset;
        HCUtils.Show(gameObject);
        transform.localScale = Vector3.zero;
        transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
        // The tween reference is cleared before FinishShow, so FinishShow does not kill the tween
        // that is completing.
        timeTween = HCUtils.TimeTween(chatStrDuringTime, null, () =>
        {
            timeTween = null;
            HCUtils.Hide(gameObject);
            FinishShow();
        });
    }

    /// <summary>
    /// 刷新对话内容
    /// </summary>
    public void FlashChatStr(string head, string count, bool _isAutoCut = true)
    {
        // This only replaces the text. The timer and position are left as they are.
        isAutoCut = _isAutoCut;
        SetStr(head, count);
    }

    public string GetChatStr()
    {
        return txt_Chat.text;
    }

    /// <summary>
    /// 结束对话并回收
    /// </summary>
    public void EndChat(TweenCallback _endAc = null)
    {
        // Any pending chat callback fires first, then the model is recycled, then _endAc runs.
        FinishShow();
        InPool();
        _endAc?.Invoke();
    }

    private void SetStr(string head, string count)
    {
        headStr = head ?? "";
        countStr = count ?? "";
        // Only the head is wrapped at oneLineMaxStrCount. The count text is appended unwrapped.
        txt_Chat.text = (isAutoCut ? NormalChatModel.CutLine(headStr, oneLineMaxStrCount) : headStr) + countStr;
    }

    private void FinishShow()
    {
        timeTween?.Kill();
        timeTween = null;
        // The callback is taken and cleared before invoking, so it fires once even if it re-enters
        // ReShowChat.
        TweenCallback end = chatEnd;
        chatEnd = null;
        end?.Invoke();
    }
}
