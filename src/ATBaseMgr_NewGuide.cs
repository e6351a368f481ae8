/*
 * Initializes the new-guide base task items at startup, skipping base item 0 or 1 once that base's
 * completion flag is saved.
 */
using UnityEngine;

public class ATBaseMgr_NewGuide : ATBaseMananger
{
    public override void GetDataAndInit()
    {
        Debug.Log("初始化成就个数");
        InitTask();
    }

    public override void InitTask()
    {
        if(!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase1) baseItems[0].InitTask();
        if(!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase2) baseItems[1].InitTask();

    }
}
