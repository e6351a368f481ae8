using System;
using UnityEngine.UI;

/// <summary>
/// 挑战失败弹窗：显示提示和对应纪念品，关闭后回调
/// </summary>
public class ChallangeFailTC_YJTc : ChallangeTC_YJTc
{
    public Text txt_Info;

    /// <summary>
    /// An achievementID of -1 keeps the current souvenir image. The fail sound plays before the
    /// window opens.
    /// </summary>
    public void OpenWindow(Action _closeAc, string info, int achievementID = -1)
    {
        txt_Info.text = info;
        Singleton<AudioSourceManager>.Instance.PlayAudioLevelATFail();
        ShowWindow(_closeAc, achievementID);
    }
}
