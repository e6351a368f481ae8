/*
 * Shows a pooled 2-second chat bubble at the item's chat position; the bubble returns to the pool
 * when it ends or when HideChat is called.
 */
using UnityEngine;

public class AT_TaskItem_NewGuide : AT_TaskItem
{
    NormalChatModel normalChatModel;
    public void ShowChat(string str)
    {
        normalChatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        normalChatModel.chatStrDuringTime = 2f;
        normalChatModel.ShowChat(ChatPos.position, str, delegate (NormalChatModel model)
        {
            normalChatModel = null;
            model.InPool(0f);

        }, null, 0, chatOffset);
    }

    public void HideChat()
    {
        // There is nothing to hide once the end callback has cleared the field.
        if(normalChatModel == null)return;
        normalChatModel.InPool(0f);
    }
}
