/*
 * Runs a four-digit lock panel. Each button steps the digit on its child Text, and after every
 * step the digits are compared with pwds by index. A full match, or a successful ad through the
 * skip button, opens the success window. When that window closes, it closes this panel and
 * completes the task handed over by InitTC.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成就：佛像手绑
/// </summary>
public class TC_Game0_FXSB_LS : BaseGamePanel
{
    public List<Button> pwd_btns;
    public Transform skip_btn;
    private AT_Issue_FoXiangShouBan taskComp;
    private int[] pwds = new int[] { 5, 4, 1, 8 };
    /// <summary>
    /// Cleared on each click and restored only after a mismatch, so once the code matches, further
    /// clicks do nothing.
    /// </summary>
    private bool isCanClick = true;

    public void InitTC(AT_Issue_FoXiangShouBan comp)
    {
        taskComp = comp;
    }
    public override void InitPanel()
    {
        HCUtils.Show(skip_btn);
        // skip_btn is shown on every open, but listeners are added only on the first.
        if (isInit) return;
        isInit = true;
        for (int i = 0; i < pwd_btns.Count; i++)
        {
            int index = i;
            pwd_btns[i].onClick.AddListener(() => {
                ClickPWDOfIndex(index);
            });
        }
    }
    private void ClickPWDOfIndex(int clickIdx)
    {
        if (!isCanClick) return;
        isCanClick = false;
        Text pwd = pwd_btns[clickIdx].transform.GetChild(0).GetComponent<Text>();
        // The child Text must hold a digit for int.Parse. Stepping wraps 9 to 0: "9" becomes 10
        // and is shown as "0".
        int digit = int.Parse(pwd.text);
        digit++;
        digit = digit > 9 ? 0 : digit;
        pwd.text = digit.ToString();
        CheckResult();
    }
    private void CheckResult()
    {
        // Buttons are matched to pwds by index, so there must be no more buttons than its four
        // digits.
        for (int i = 0; i < pwd_btns.Count; i++)
        {
            int pwd = int.Parse(pwd_btns[i].transform.GetChild(0).GetComponent<Text>().text);
            if (pwd != pwds[i])
            {
                isCanClick = true;
                return;
            }
        }
        //密码正确 开启宝箱
        HCUtils.Hide(skip_btn);
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(()=> {
            CloseWindow();
            taskComp.CompleteTask(Vector3.zero);
        }, taskComp.achievementID);

    }
    //跳过按钮点击事件
    public void OnclickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallback, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }
    //看完广告后回调
    private void SeeAdCallback(bool f)
    {
        // Nothing happens unless the ad reports success.
        if (f)
        {
            AtuoSucc();
            HCUtils.Hide(skip_btn);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(()=> { 
                CloseWindow();
                taskComp.CompleteTask(Vector3.zero);
            },taskComp.achievementID);
        }
    }

    //自动完成功能
    public void AtuoSucc()
    {
        for (int i = 0; i < pwd_btns.Count; i++)
        {
            pwd_btns[i].transform.GetChild(0).GetComponent<Text>().text = pwds[i].ToString();
        }
    }
    public override void CloseWindow()
    {
        HCUtils.Hide(skip_btn);
        base.CloseWindow();
    }
}
