/*
 * DH level manager that, after base initialization, starts one guide chosen by which entry flags
 * are still unset. It gives guide steps handles to lock the hoe, collect guide items and start the
 * success or end guides. It also records which of game panels 0 to 2 were opened.
 */
using UnityEngine;

/// <summary>
/// 敦煌关卡管理：新手引导三次进入敦煌的流程（引导 10 首次、11/13 二次、14 三次）及引导用到的任务与弹窗状态
/// </summary>
public class LevelSceneMananger_DH : LevelSceneMananger
{
    [Space(20)]
    public ATBaseMananger_DH aTMananger_DH;
    public AT_IssueTask_TY_DH ty_issueTask;
    public AT_IssueTask_SJ_DH sj_issueTask;
    public AT_Task_0_FTPP_DH ftpp_issueTask;
    //引导中需要锁住/放开点击的锄头
    public ElementContent hoe;
    //引导中逐个收集的物品
    public CollectElement_Newguide[] guideCollects;

    [HideInInspector]
    public bool isClickFTPP;
    [HideInInspector]
    public bool isOpenTC_0, isOpenTC_1, isOpenTC_2;

    protected override void InitAllGameData()
    {
        base.InitAllGameData();
        if (NewGuideMgr.instance == null)
            return;
        var guideData = MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset;
        // The branches are exclusive: an unset isEnterDHFirst starts guide 10; otherwise an unset
        // isEnterDHSecond starts 11 and then 13; otherwise an unset isEnterDHThird starts 14. Only
        // isEnterDHSecond is set here, in the callback given to guide 13.
        if (!guideData.isEnterDHFirst)
            NewGuideMgr.instance.StartGuide(10);
        else if (!guideData.isEnterDHSecond)
            NewGuideMgr.instance.StartGuide(11, () =>
            {
                NewGuideMgr.instance.StartGuide(13, () => { guideData.isEnterDHSecond = true; });
            });
        else if (!guideData.isEnterDHThird)
            NewGuideMgr.instance.StartGuide(14);
    }

    /// <summary>
    /// Declared with new, so it runs only when called through a LevelSceneMananger_DH reference; a
    /// call through the base type skips the flag updates.
    /// </summary>
    public new void Click_OpenGamePanel(int gameID)
    {
        base.Click_OpenGamePanel(gameID);
        if (gameID == 0) isOpenTC_0 = true;
        else if (gameID == 1) isOpenTC_1 = true;
        else if (gameID == 2) isOpenTC_2 = true;
    }

    public void IsOpenHoeClick(bool isOpen)
    {
        hoe.SetClickState(isOpen);
    }

    public void CollectGuideSpecial(int index)
    {
        guideCollects[index].ClickCollectElment();
    }

    //三进敦煌：SJ任务完成后的引导
    public void StartGuideSuccSJ()
    {
        StartSJGuide(17);
    }

    //三进敦煌：SJ任务失败结束后的引导
    public void StartGuideEndSJ()
    {
        StartSJGuide(16);
    }

    void StartSJGuide(int navId)
    {
        var guideData = MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset;
        // Does nothing without a guide manager or once isEnterDHThird is set. The flag is set in
        // the callback passed to StartGuide, so until that callback runs, repeated calls can start
        // the guide again.
        if (NewGuideMgr.instance == null || guideData.isEnterDHThird)
            return;
        NewGuideMgr.instance.StartGuide(navId, () => { guideData.isEnterDHThird = true; });
    }
}
