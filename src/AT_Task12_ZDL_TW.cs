/*
 * Issue task that counts collected items for three materials and shows the tally in the giver's
 * chat bubble. Each item click raises one counter chosen by index range, rebuilds triggerChatStr
 * with found/needed counts in colour and wraps it into short lines. Item clicks and trigger clicks
 * both refresh the bubble when one exists.
 */
using System.Text;
using UnityEngine;
using System.Text.RegularExpressions;
using DG.Tweening;

public class AT_Task12_ZDL_TW : AT_IssueTask
{
    /// <summary>
    /// Found counts for three materials; item[0] is printed first in the text.
    /// </summary>
    private int[] item = new int[3];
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
        // Indices up to 3 go to item[1], 4 to 7 go to item[0], and 8 and above go to item[2]. So
        // index 5 raises the first count shown.
        if (clickIndex <= 3)
        {
            item[1] = item[1] + 1;
        }
        else if (clickIndex <= 7)
        {
            item[0] = item[0] + 1;
        }
        else
        {
            item[2] = item[2] + 1;
        }
        InitTriggerChatStr();
    }
    private void InitTriggerChatStr()
    {
        // Needed amounts are fixed at 4, 4 and 1.
        var item0 = HCUtils.AddRichColor(item[0] + "/" + 4, "8C1111");
        var item1 = HCUtils.AddRichColor(item[1] + "/" + 4, "8C1111");
        var item2 = HCUtils.AddRichColor(item[2] + "/" + 1, "8C1111");

        triggerChatStr = "小朋友啊，你能帮我找找做灯笼的材料吗？我腿脚不太方便。我需要竹条" +
            item0 + "、宣纸" + item1 + "、毛笔" + item2;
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
