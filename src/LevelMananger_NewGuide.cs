/*
 * Level manager for the guide scene that holds the objects guides use: entry fingers and entries,
 * a button shown on request, and two thought bubbles. Each bubble pops in while its guide part is
 * unfinished.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 新手关卡：左右两个入口（场景里配置）打开纪念品小游戏 0/1；引导 0、21、23、24、25 调用这里的物体
/// </summary>
public class LevelMananger_NewGuide : LevelSceneMananger
{
    public GameObject leftFinger;
    public GameObject rightFinger;
    public ElementContent left_entry;
    public ElementContent right_entry;
    //入口上方的想法气泡
    public Transform think_obj1;
    public Transform think_obj2;
    //前往敦煌按钮，引导24显示
    public GameObject goDHButton;

    public void ShowThinkObject()
    {
        NewGuideDataAsset guideData = MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset;
        if (!guideData.isCompleteNewGuideBase1) PopThink(think_obj1);
        if (!guideData.isCompleteNewGuideBase2) PopThink(think_obj2);
    }

    void PopThink(Transform think)
    {
        // Scales from zero to 1 over 0.3 s with OutBack, which briefly overshoots before settling.
        think.localScale = Vector3.zero;
        think.DOScale(1, 0.3f).SetEase(Ease.OutBack);
    }

    public void ShowGoDHButton()
    {
        HCUtils.Show(goDHButton);
    }
}
