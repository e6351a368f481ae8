/*
 * Replaces the limit message on the trigger while the isEnterDHThird guide flag is unset. The
 * first call shows a one-off pooled chat and sets isClickFTPP on the level manager, and later
 * calls show nothing. Once the flag is set, the base message is used.
 */
using CustomExtension;
using DG.Tweening;
using UnityEngine;

public class AT_Task_0_FTPP_DH : AT_IssueTask
{
    NormalChatModel normalChatModel;
    public override void LimitTriggerShowStr()
    {
        if (!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird)
        {
            if ((MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).isClickFTPP)
            {
                return;
            }
            (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).isClickFTPP = true;
            // Taken from the pool; the close callback restores a 3-second duration, returns the
            // chat and drops the reference, and HideChat returns it early.
            normalChatModel = (MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran));
            normalChatModel.chatStrDuringTime = 10f;
            normalChatModel.ShowChat(triggerEle.ChatPos.position, @"※哼！下次记得早点来找我！", chatModel =>
            {
                normalChatModel.chatStrDuringTime = 3f;
                chatModel.InPool();
                normalChatModel = null;
            },chatOffset: triggerEle.chatOffset);
            return;
        }
        base.LimitTriggerShowStr();
    }
    public void HideChat()
    {
        normalChatModel?.InPool();
        normalChatModel = null;
    }
}
