/*
 * Issue task that counts collected items per material and shows the tally in the giver's chat
 * bubble. Every item click raises one counter chosen by index range, rebuilds triggerChatStr with
 * each count as found/needed in colour, and wraps it into short lines. Both item clicks and
 * trigger clicks refresh the bubble when one exists.
 */
using System.Text;
using UnityEngine;
using System.Text.RegularExpressions;
using DG.Tweening;

public class AT_Task11_NHJC_TW : AT_IssueTask
{
    /// <summary>
    /// Found counts for the five materials, in the order they appear in the text.
    /// </summary>
    private int[] item = new int[5];
    public override void Awake()
    {
        base.Awake();
        InitTriggerChatStr();
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);

        SetChatStr(clickItemIndex);
        if (chatModel != null)
        {
            chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        }
    }

    protected override void ClickTriggerEle()
    {
        base.ClickTriggerEle();
        if (chatModel != null)
        {
            chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        }
    }

    private void SetChatStr(int clickIndex)
    {
        // Maps item index to material: 0 or below to the first, 1 and 2 to the second, 3 and 4 to
        // the third, 5 to the fourth and 6 or more to the fifth. For example, index 4 raises
        // item[2].
        if (clickIndex <= 0)
        {
            item[0] = item[0] + 1;
        }
        else if (clickIndex <= 2)
        {
            item[1] = item[1] + 1;
        }
        else if (clickIndex <= 4)
        {
            item[2] = item[2] + 1;
        }
        else if (clickIndex <= 5)
        {
            item[3] = item[3] + 1;
        }
        else
        {
            item[4] = item[4] + 1;
        }
        InitTriggerChatStr();
    }
    private void InitTriggerChatStr()
    {
        // Needed amounts are fixed at 1, 2, 2, 1 and 2.
        var item0 = HCUtils.AddRichColor(item[0] + "/" + 1, "8C1111");
        var item1 = HCUtils.AddRichColor(item[1] + "/" + 2, "8C1111");
        var item2 = HCUtils.AddRichColor(item[2] + "/" + 2, "8C1111");
        var item3 = HCUtils.AddRichColor(item[3] + "/" + 1, "8C1111");
        var item4 = HCUtils.AddRichColor(item[4] + "/" + 2, "8C1111");

        triggerChatStr = "嗨朋友，我的机车好像坏了，你能不能帮我找找零件和工具呀，我需要扳手" +
            item0 + "、螺丝" + item1 + "、后视镜" + item2 + "、机油" + item3 + "、轮胎" + item4;
        triggerChatStr = StrCutLine(triggerChatStr);

    }
    private string StrCutLine(string _headStr)
    {
        // Characters that belong to this bracket class do not count toward line length; after
        // every eighth counted character a newline is appended and the count restarts.
        string regstr = "[<color=\"#8C1111/>]";
        int stringNum = 0;
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            builder.Append(_headStr[i]);
            Regex rg = new Regex(regstr);
            if (!rg.IsMatch(_headStr[i].ToString()))
            {
                stringNum++;
                if (stringNum != 0 && stringNum % 8 == 0)
                {
                    if (stringNum != _headStr.Length - 1)
                    {
                        stringNum = 0;
                        builder.Append("\n");
                    }
                }
            }
        }
        return builder.ToString();
    }
}
