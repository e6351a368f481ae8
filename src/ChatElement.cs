using UnityEngine;

/// <summary>
/// 可对话的场景元素：点击后在 ChatPos 处弹出 chatStr 对话
/// </summary>
public class ChatElement : IElmement
{
    [InspectorLabelChange("点击对话内容", true)]
    public string chatStr;
    [InspectorLabelChange("是否在顶层画布显示", true)]
    public bool isTopElement;
    [InspectorLabelChange("对话是否跟随物体", true)]
    public bool isChatFollowTarget;
    [InspectorLabelChange("对话每行字数", true)]
    public int strLimit = 8;
    [InspectorLabelChange("对话偏移", true)]
    public ChatOffset chatOffset = ChatOffset.mid;

    protected bool isShowingChat;
    protected int chatColorType;

    private Transform chatPos;
    public Transform ChatPos
    {
        get
        {
            // This is resolved once and cached. It uses the child named "ChatPos" under MainObj,
            // falling back to this transform.
            if (chatPos == null)
            {
                chatPos = MainObj.transform.Find("ChatPos");
                if (chatPos == null)
                    chatPos = transform;
            }
            return chatPos;
        }
    }

    public Sprite ElementSprite
    {
        get { return ElementContent.SprteR.sprite; }
        set { ElementContent.SprteR.sprite = value; }
    }

    public virtual void Awake()
    {
        isShowingChat = false;
    }

    /// <summary>
    /// 初始化点击对话，setChatstr 为真时替换对话内容
    /// </summary>
    public virtual void Init_Chat(bool setChatstr = false, string _chatStr = "")
    {
        if (setChatstr)
            chatStr = _chatStr;
        ElementContent.SetBoxState(true);
        ElementContent.SetClickState(true);
        ElementContent.SetL_ClickAction(OnClickChat);
    }

    public void Init_Chat(int colorType, bool setChatstr, string _chatStr)
    {
        // The colour type is stored before initialising, so every later click uses it.
        chatColorType = colorType;
        Init_Chat(setChatstr, _chatStr);
    }

    public void ClickChat()
    {
        OnClickChat();
    }

    protected virtual void OnClickChat()
    {
        // Only one bubble at a time. The flag is cleared by the chat's end callback.
        if (isShowingChat)
            return;
        // Empty or null text shows no bubble and leaves the flag unset.
        if (string.IsNullOrEmpty(chatStr))
            return;
        isShowingChat = true;
        // The bubble follows ChatPos only when isChatFollowTarget is set, otherwise it stays at
        // the click-time position.
        LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () =>
        {
            isShowingChat = false;
        }, isChatFollowTarget ? ChatPos : null, strLimit, chatColorType, chatOffset);
    }
}
