/*
 * Chat element that shows its line in an auto-recycling chat and plays the cow sound with it.
 * isShowingChat blocks a second chat until the close callback clears it, and an empty line shows
 * nothing and plays no sound. isChatFollowTarget decides whether ChatPos or null is passed as the
 * target.
 */
using DG.Tweening;
using UnityEngine;

public class ChatElement_LSHY_Niu_TT : AT_TaskItem
{
    protected override void OnClickChat()
    {
        if (isShowingChat) return;
        if (string.IsNullOrEmpty(chatStr)) return;
        isShowingChat = true;
        if (isChatFollowTarget)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => { isShowingChat = false; }, ChatPos, strLimit,0,chatOffset);
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => { isShowingChat = false; }, null, strLimit,0, chatOffset);
        }
        MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_NiuJiao_TT");
    }
}
