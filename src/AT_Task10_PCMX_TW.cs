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

public class AT_Task10_PCMX_TW : AT_IssueTask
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
        // Maps item index to material: 0 or below to the first, 1 to the second, 2 and 3 to the
        // third, 4 to the fourth and anything higher to the fifth. For example, index 3 raises
        // item[2].
        if (clickIndex <= 0)
        {
            item[0] = item[0] + 1;
        }
        else if (clickIndex <= 1)
        {
            item[1] = item[1] + 1;
        }
        else if (clickIndex <= 3)
        {
            item[2] = item[2] + 1;
        }
        else if (clickIndex <= 4)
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
        // Needed amounts are fixed at 1, 1, 2, 1 and 2.
        var item0 = HCUtils.AddRichColor(item[0] + "/" + 1, "8C1111");
        var item1 = HCUtils.AddRichColor(item[1] + "/" + 1, "8C1111");
        var item2 = HCUtils.AddRichColor(item[2] + "/" + 2, "8C1111");
        var item3 = HCUtils.AddRichColor(item[3] + "/" + 1, "8C1111");
        var item4 = HCUtils.AddRichColor(item[4] + "/" + 2, "8C1111");

        triggerChatStr = "我要给我的爱人做一杯莫吉托，还差点材料，你帮我找找吧，还需要朗姆酒" +
            item0+"、甘蔗"+item1+"、青柠"+item2+"、苏打水"+item3+"、薄荷叶"+item4;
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
