/*
 * Serializable local save record of tutorial progress. It holds plain public bool fields that stay
 * false until set and has no methods of its own, so callers do all the reading and writing.
 */
using System;

/// <summary>
/// 新手指引进度：各步骤完成后置为 true
/// </summary>
[Serializable]
public class NewGuideDataAsset : BaseLocalData
{
    //是否已进入过新手场景
    public bool isFirstEnterNewScene;
    //是否已完成新手场景的第一、二个基础任务
    public bool isCompleteNewGuideBase1;
    public bool isCompleteNewGuideBase2;
    //是否已第一、二、三次进入敦煌
    public bool isEnterDHFirst;
    public bool isEnterDHSecond;
    public bool isEnterDHThird;
    //是否已第一、二、三次进入大厅
    public bool isFirstEnterHall;
    public bool isSecondEnterHall;
    public bool isThirdEnterHall;
    //是否已介绍过代购
    public bool isIntroduceDaigou;
    //是否已第一次进入仓库
    public bool isFirstEnterWareHourse;
    //是否已领取过宝箱
    public bool isGetBox;
    //是否已第一次看过特产视频
    public bool isFirstSeeVideo_Special;
    //是否已显示过黑屏
    public bool isShowBlackScreen;
}
