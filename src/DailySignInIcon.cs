/*
 * Hall sign-in button: Init reads how many plays today are needed and done, shows a progress bar
 * or the reward label, and lights the red point when the target is met and daily sign-in is still
 * open. The button opens the sign-in window or shows a not-enough-plays tip.
 */
using UnityEngine.UI;
using UnityEngine;

public class DailySignInIcon : MonoBehaviour
{
    public Button btn;
    public GameObject redPoint;
    int needPlayCount = 5;//需要参与场次
    int nowPlayCount;

    public Image img_Progress;
    public Text txt_SignIn;

    public void Init()
    {
        needPlayCount = HallRoomService.Instance.showSignInPanelPlayCount;//需要玩多少场次
        HCUtils.Hide(redPoint);
        nowPlayCount = MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.TodayEnterLevelCount;
        if (nowPlayCount >= needPlayCount && MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily)
        {
            HCUtils.Show(redPoint);
        }
        InitUI();
        if (btn != null)
        {
            btn.onClick.AddListener(() =>
            {
                // nowPlayCount is read only in Init, so this check uses the count from that
                // moment.
                if (nowPlayCount >= needPlayCount)
                {
                    HCUtils.Hide(redPoint);
                    HallRoomBuilder.instance.GetDailySignInWindow().BtnCLick_OpenWindow();
                }
                else
                {
                    MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(TipsInfo.travelCountNotEnough,false);
                }
            });
        }
    }

    void InitUI()
    {
        if (nowPlayCount >= needPlayCount)
        {
            img_Progress.fillAmount = 1;
            txt_SignIn.text = "签到奖励";
        }
        else
        {
            // Only reached when nowPlayCount is below needPlayCount; for example 2 of 5 gives a
            // fill of 0.4 and a label showing 3 trips left.
            img_Progress.fillAmount = ((float)nowPlayCount) / needPlayCount;
            txt_SignIn.text = string.Format("还差{0}次旅行", (needPlayCount - nowPlayCount).ToString());
        }
    }
}
