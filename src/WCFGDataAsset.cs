/*
 * ScriptableObject that bundles every config section as a serialized field. GetSaveCFGInfo maps a
 * requested section type to its field and backs CFGMananger.GetGameCFG. JudgeIsExitLevelInfo finds
 * a level's position in levelInfo.
 */
using UnityEngine;


public class WCFGDataAsset : ScriptableObject
{
    //关卡数据
    public LevelInfos levelInfo;
    //城市配置
    public CityCFGDataAsset cityCfgDataAsset;
    //地图配置
    public MapCFGDataAsset  mapCfgDataAsset;
    //抽卡配置
    public RecruitCFGDataAsset recruitCfgDataAsset;
    //newCFG - 抽卡
    public RecruitCFGDataAsset_New recruitCfgDataAssetNew;
    //订单配置
    public OrderCFGDataAsset orderCfgDataAsset;
    //代购配置
    public PurchasingCFGDataAsset purchasingCfgDataAsset;
    //仓库配置
    public WareHourseCFGDataAsset hourseCfgDataAsset;
    //特产配置
    public SpecialtyCFGDataAsset specialtyCfgDataAsset;
    //纪念品配置
    public SouvenirCFGDataAsset souvenirCfgDataAsset;
    //订单概率配置
    public OrderProbabilityCFGDataAsset _orderProbabilityCfgDataAsset;
    //订单刷新时间概率配置
    public OrderFlashProbabilityCFGDataAsset _orderFlashProbabilityCfgDataAsset;
    //签到配置
    public SignInCFGDataAsset signInCfgDataAsset;
    //鬼手相关配置
    public GoodFingerCFGDataAsset goodFingerCfgDataAsset;

    public T GetSaveCFGInfo<T>() where T:BaseCFG
    {
        // Matches on the type's name string; these types are declared outside any namespace, so
        // ToString gives the bare class name. A subclass requested as T does not match and falls
        // through to null.
        string dataTypename = typeof(T).ToString();
        switch (dataTypename)
        {
            case "LevelInfos":
                // Each case returns the asset's own object, not a copy, so callers share and can
                // change it; BaseCFG.Clone gives a separate one.
                return levelInfo as T;
            case "SpecialtyCFGDataAsset":
                return specialtyCfgDataAsset as T;
            case "SouvenirCFGDataAsset":
                return  souvenirCfgDataAsset as T;
            case "CityCFGDataAsset":
                return cityCfgDataAsset as T;
            case "MapCFGDataAsset":
                return mapCfgDataAsset as T;
            case "RecruitCFGDataAsset":
                return recruitCfgDataAsset as T;
            case "OrderCFGDataAsset":
                return orderCfgDataAsset as T;
            case "PurchasingCFGDataAsset":
                return purchasingCfgDataAsset as T;
            case "WareHourseCFGDataAsset":
                return hourseCfgDataAsset as T;
            case "OrderProbabilityCFGDataAsset":
                return _orderProbabilityCfgDataAsset as T;
            case "OrderFlashProbabilityCFGDataAsset":
                return _orderFlashProbabilityCfgDataAsset as T;
            case "SignInCFGDataAsset":
                return signInCfgDataAsset as T;
            case "GoodFingerCFGDataAsset":
                return goodFingerCfgDataAsset as T;
            case "RecruitCFGDataAsset_New":
                return recruitCfgDataAssetNew as T;
        }
        // Reached for any type without a case, so callers get null rather than an exception.
        return null;
    }
    //判断关卡是否存在
    public int JudgeIsExitLevelInfo(int levelID)
    {
      // Returns the index of the first level with that levelID, or -1; for example, levels with
      // IDs 3, 5, 7 and levelID 5 give 1. CFGMananger.GetLevelInfo runs the same search but
      // returns the entry.
      for(int i=0;i<levelInfo.levels.Count;i++)
      {
          if (levelID== levelInfo.levels[i].levelID)
          {
              return i;
          }
      }
      return -1;
    }
}
