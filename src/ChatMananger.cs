using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 关卡中各类对话框的生成与回收
/// </summary>
public class ChatMananger : MonoBehaviour
{
    private List<NormalChatModel> topChatModels = new List<NormalChatModel>();

    public void Init()
    {
        // This only forgets tracked top chats. It does not end chats already showing.
        topChatModels.Clear();
    }

    private NormalChatModel ShowNormalChat(string str, Vector3 pos, Transform parent, TweenCallback chatEnd, Transform target, int strLimit, int colorType, ChatOffset offset)
    {
        NormalChatModel model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(parent);
        model.oneLineMaxStrCount = strLimit;
        model.SetCutTextState(true);
        // On end, the model is removed from the top list (a no-op for mid chats), recycled, and
        // then the caller's callback runs.
        model.ShowChat(pos, str, (mod) =>
        {
            topChatModels.Remove(mod);
            mod.InPool();
            chatEnd?.Invoke();
        }, target, colorType, offset);
        return model;
    }

    public void ShowNormalChat_AutoRecycle_Top(string str, Vector3 pos, Transform parent, TweenCallback chatEnd, int strLimit, int colorType, ChatOffset offset)
    {
        // Only top chats are tracked, so only they are closed by CloseAllTopChatModel.
        topChatModels.Add(ShowNormalChat(str, pos, parent, chatEnd, null, strLimit, colorType, offset));
    }

    public void ShowNormalChat_AutoRecycle_Mid(string str, Vector3 pos, Transform parent, TweenCallback chatEnd, Transform target, int strLimit, int colorType, ChatOffset offset)
    {
        ShowNormalChat(str, pos, parent, chatEnd, target, strLimit, colorType, offset);
    }

    public void CloseAllTopChatModel()
    {
        // Iterating a copy lets topChatModels change while chats end.
        foreach (NormalChatModel model in topChatModels.ToArray())
            model.EndChat();
        topChatModels.Clear();
    }

    public void ShowATDisAppearChat(string str, Vector3 pos, Transform parent, TweenCallback chatEnd)
    {
        // This uses fixed settings: 8 characters per line, colour type 0, centred, and no follow
        // target.
        ShowNormalChat(str, pos, parent, chatEnd, null, 8, 0, ChatOffset.mid);
    }

    public ATTaskRewardModel ShowTaskRewardChatPanel(AT_TaskBase info, Vector3 pos, AT_CollectElement element, Transform parent, TweenCallback chatEnd, ChatOffset offset)
    {
        ATTaskRewardModel model = MonoSingleton<PoolManager>.Instance.aTRewardModel.Get<ATTaskRewardModel>(parent);
        model.ShowModel(info, pos, element, chatEnd, offset);
        return model;
    }

    public ATTriggerChatModel GetIssueTaskChat(Transform parent)
    {
        // The caller owns the returned model and must show and end it.
        return MonoSingleton<PoolManager>.Instance.aTTriggerChatModel.Get<ATTriggerChatModel>(parent);
    }
}
