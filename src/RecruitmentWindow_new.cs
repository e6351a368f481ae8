/// <summary>
/// 招聘界面
/// </summary>
public class RecruitmentWindow_new : HallWindowBase
{
    /// <summary>
    /// 面试人数上限
    /// </summary>
    public int GetFaceTestMaxCount => MonoSingleton<CFGMananger>.Instance.GetGameCFG<RecruitCFGDataAsset_New>()._faceTestMaxCount;

    /// <summary>
    /// 是否已有城市开启代购
    /// </summary>
    public bool IsOpenPurchsing()
    {
        PurchasingDataAsset _data = MonoSingleton<DataManager>.Instance.localSaveStruct.PurchasingDataAsset;
        for (int i = 0; i < _data.CityPurchasingDatas.Count; i++)
        {
            // Compares by enum order, so any state declared at or after Locked counts as open.
            if (_data.CityPurchasingDatas[i].CityState >= PurchasingCityState.Locked)
                return true;
        }
        return false;
    }
}
