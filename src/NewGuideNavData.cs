/*
 * Per-step settings edited as entries of NewGuideNav.navDataList; the manager waits delayTime
 * before a step and passes the whole object to the guide UI.
 */
using UnityEngine;

[System.Serializable]
public class NewGuideNavData  
{
	//数据
	#region 一些数据

    public string contentStr = "";

    /// <summary>
    /// 延迟执行时间
    /// </summary>
    public float delayTime = 0;

    /// <summary>
    /// 对话框移到中间值
    /// </summary>
    public float newGuideContentPos = 0;

    /// <summary>
    /// Awake registration in NewGuideNavNode skips null_node.
    /// </summary>
    public GuideNavNodeName nodeName = GuideNavNodeName.null_node;
    
    public bool isTouch = false;

    public bool isHideYuan = false;

    public NewGuideFingerPos fingerPos = NewGuideFingerPos.Top;

    public bool isShowNextGuide = true;

    public bool isNeedShowScaleFinger;
    public bool isNeedShowNarrowFinger;

    public bool isNeedShowPhoneMessage = false;
    
    public bool isShowBlackScreen = false;

    [Range(0, 5)]
    public int iconIdx = 0;

    #endregion
}
