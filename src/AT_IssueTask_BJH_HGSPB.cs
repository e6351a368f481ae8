/*
 * Runs a chain of dialogue taps: an element shows its line only once every earlier element has
 * been tapped in order, and the task completes when the chat of the sixth step closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_BJH_HGSPB : AT_IssueTask
{
    string[] strs = new string[] { "你问米粉啊？我刚刚让我妹妹送过去了，她扎着两个辫子，穿着花衣服，很好认的。",
    "我送到了，不信你去看看，小娟姐姐穿着一条红长裙，可美了！",
    "米粉我收到了，我也给大力哥送了玉米，我刚给我戴红帽子的弟弟了。",
    "玉米呀，我让我朋友送过去了，他梳了个分分头，背着斜挎包。",
    "你说那个呀，我让我弟弟送过去了，他穿着绿色上衣。",
    "啊、、、那个玉米闻着太香了我没忍住吃掉了，你能帮我给大力哥道个歉吗？"};


    /// <summary>
    /// Per element, true after a tap until its chat closes; a tap while true only schedules a reset
    /// to false three seconds later.
    /// </summary>
    Dictionary<int, bool> click_dic = new Dictionary<int, bool>();

    int currenIdx = 0;

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (!click_dic.ContainsKey(clickItemIndex))
        {
            click_dic.Add(clickItemIndex, true);
        }
        else
        {
            if (click_dic[clickItemIndex])
            {
                HCUtils.TimeTween(3f, null, () => {
                    click_dic[clickItemIndex] = false;
                });
                return;
            }
            else
            {
                click_dic[clickItemIndex] = true;
            }
        }




        // Elements already reached talk again; later ones stay silent. currenIdx only advances
        // when the tapped index equals it, so tapping 5 while currenIdx is 5 shows that line and
        // makes it 6, and the closing callback, which runs later, sees 6 and completes the task.
        if (clickItemIndex <= currenIdx)
        {
            NormalChatModel chatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            chatModel.chatStrDuringTime = 2;
            chatModel.ShowChat(ATelements[clickItemIndex].ChatPos.position, strs[clickItemIndex], (NormalChatModel mod) => {
                click_dic[clickItemIndex] = false;
                if (currenIdx == 6 && !isTaskEnd)
                {
                    CompleteTask(Vector3.zero);
                }
                mod.InPool();
            }, null, 1, clickItemIndex < 4 ? ChatOffset.right : ChatOffset.left);
        }


        if (clickItemIndex == currenIdx)
        {
            currenIdx++;
        }

    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].Init_Chat(false, "");
        }


    }
}
