using System;

/// <summary>
/// 挑战成功弹窗：显示获得的纪念品，关闭后回调
/// </summary>
public class ChallangeSucTC_YJTc : ChallangeTC_YJTc
{
    /// <summary>
    /// The default of -1 leaves the souvenir image unchanged. The success sound plays first.
    /// </summary>
    public void OpenWindow(Action _closeAc, int achievementID = -1)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioLevelATSuc();
        ShowWindow(_closeAc, achievementID);
    }
}
