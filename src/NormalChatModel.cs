/*
 * Pooled chat bubble. ShowChat places it at a position plus a left or right offset, optionally
 * wraps the text, picks a color, pops the scale in and starts a timer that calls EndChat after
 * chatStrDuringTime seconds. While a follow target is set, LateUpdate keeps the bubble at the
 * target plus the same offset. EndChat clears the timer and the target and hands the bubble to the
 * stored callback once.
 */
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 普通对话气泡（对象池），显示 chatStrDuringTime 秒后结束并回调
/// </summary>
public class NormalChatModel : PoolCaCheElement
{
    public Text txt_Chat;
    [InspectorLabelChange("对话颜色，按colorType取", true)]
    public Color[] chatColors = new Color[] { Color.black, Color.white, Color.red };
    [InspectorLabelChange("左右偏移距离", true)]
    public float offsetX = 1f;
    public float chatStrDuringTime = 2.5f;
    public bool isAutoCutText = true;
    public int oneLineMaxStrCount = 8;

    private Transform followTarget;
    private Vector3 offset;
    private TweenCallback<NormalChatModel> chatEnd;
    private Tween timeTween;

    public void SetCutTextState(bool f)
    {
        isAutoCutText = f;
    }

    public void ShowChat(Vector3 pos, string str, TweenCallback<NormalChatModel> _chatEnd, Transform target = null, int colorType = 0, ChatOffset chatOffset = ChatOffset.mid)
    {
        chatEnd = _chatEnd;
        followTarget = target;
        offset = GetOffset(chatOffset, offsetX);
        transform.position = pos + offset;
        txt_Chat.text = isAutoCutText ? CutLine(str, oneLineMaxStrCount) : str;
        // An out-of-range colorType leaves the text color unchanged, for example whatever color
        // was set during a previous pooled use.
        if (colorType >= 0 && colorType < chatColors.Length)
            txt_Chat.color = chatColors[colorType];
        transform.localScale = Vector3.zero;
        transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);
        // Killing the old timer first stops an earlier EndChat from firing when a pooled bubble is
        // reused.
        timeTween?.Kill();
        timeTween = HCUtils.TimeTween(chatStrDuringTime, null, EndChat);
    }

    private void LateUpdate()
    {
        if (followTarget != null)
            transform.position = followTarget.position + offset;
    }

    /// <summary>
    /// 立即结束对话，回调中一般回收到池
    /// </summary>
    public void EndChat()
    {
        timeTween?.Kill();
        timeTween = null;
        followTarget = null;
        // The callback is cleared before it runs, so a second EndChat, including one called from
        // inside the callback, invokes nothing.
        TweenCallback<NormalChatModel> end = chatEnd;
        chatEnd = null;
        end?.Invoke(this);
    }

    public static Vector3 GetOffset(ChatOffset chatOffset, float x)
    {
        if (chatOffset == ChatOffset.left)
            return new Vector3(-x, 0, 0);
        if (chatOffset == ChatOffset.right)
            return new Vector3(x, 0, 0);
        return Vector3.zero;
    }

    /// <summary>
    /// 每 lineCount 个可见字符换行，富文本标签不计数
    /// </summary>
    public static string CutLine(string str, int lineCount)
    {
        if (string.IsNullOrEmpty(str) || lineCount <= 0)
            return str;
        StringBuilder sb = new StringBuilder();
        int count = 0;
        bool inTag = false;
        for (int i = 0; i < str.Length; i++)
        {
            char c = str[i];
            sb.Append(c);
            if (c == '<') inTag = true;
            else if (c == '>') inTag = false;
            else if (c == '\n') count = 0;
            else if (!inTag && ++count == lineCount && i < str.Length - 1 && str[i + 1] != '\n')
            {
                sb.Append('\n');
                count = 0;
            }
        }
        return sb.ToString();
    }
}
