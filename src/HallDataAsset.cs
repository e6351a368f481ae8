/*
 * Hall save data, reached through DataManager's localSaveStruct: unlocked cities, current page and
 * city, volume and sound, first-time flags and a warehouse-tip timestamp, each kept in a
 * serialized private field behind a plain property. The constructor sets fresh-save defaults. The
 * unlocked ID list is read as ordered, with its last entry taken as the current level.
 * GetCityIsOpen reads CFGMananger's map config, so that manager must already hold its asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HallDataAsset:BaseLocalData
{
  [InspectorLabelChange("已经解锁关卡个数", true)]
  [SerializeField]
  private int  alreadyUnlockCitysCount;
 
  [InspectorLabelChange("已经解锁关卡IDs", true)]
  [SerializeField]
  private List<int> alreadyUnlockCitysIDs;
  [InspectorLabelChange("当前所在的页面", true)]
  [SerializeField]
  private HallRoomCurPage hallRoomCurPage;

  [InspectorLabelChange("当前进入的城市ID", true)]
  [SerializeField]
  private int curEnterCityID;
  [InspectorLabelChange("音量大小", true)]
  [SerializeField]
  private float volumeSize;
  
   [InspectorLabelChange("音效大小", true)]
   [SerializeField]
   private float soundSize;
   
   
   [InspectorLabelChange("是否是第一次进入游戏", true)]
   [SerializeField]
   private bool isFirstEnterGame;
   
   [InspectorLabelChange("是否是第一次开启代购", true)]
   [SerializeField]
   private bool isFirstShowPurchasingWindow;
   
   [InspectorLabelChange("是否选择关闭仓库不足提示", true)]
   [SerializeField]
   private bool isChooseNoShowWareHourseTip;
   
   [InspectorLabelChange("关闭仓库不足显示时间戳", true)]
   [SerializeField]
   private long noSHowWareStamp;

   public bool IsChooseNoShowWareHourseTip
   {
       get => isChooseNoShowWareHourseTip;
       set => isChooseNoShowWareHourseTip = value;
   }

   public long NoSHowWareStamp
   {
       get => noSHowWareStamp;
       set => noSHowWareStamp = value;
   }

   public bool IsFirstShowPurchasingWindow
   {
       get => isFirstShowPurchasingWindow;
       set => isFirstShowPurchasingWindow = value;
   }

   public bool IsFirstEnterGame
   {
       get => isFirstEnterGame;
       set => isFirstEnterGame = value;
   }

   public int CurEnterCityID
  {
      get => curEnterCityID;
      set => curEnterCityID = value;
  }

   public float VolumeSize
   {
       get => volumeSize;
       set => volumeSize = value;
   }

   public float SoundSize
   {
       get => soundSize;
       set => soundSize = value;
   }

   public HallRoomCurPage HallRoomCurPage
   {
       get => hallRoomCurPage;
       set => hallRoomCurPage = value;
   }
   //已经解锁的关卡数量
   public int AlreadyUnlockCitysCount
   {
       get => alreadyUnlockCitysCount;
       set => alreadyUnlockCitysCount = value;
   }
//已经解锁的城市List
   public List<int> AlreadyUnlockCitysIDs
   {
       get => alreadyUnlockCitysIDs;
       set => alreadyUnlockCitysIDs = value;
   }

   /// <summary>
   /// City 0 starts unlocked with a count of 1 to match; both volumes start at 1, all flags at
   /// false and the timestamp at -1.
   /// </summary>
   public HallDataAsset()
   {
       alreadyUnlockCitysCount = 1;
       alreadyUnlockCitysIDs = new List<int>(){0};
       hallRoomCurPage = HallRoomCurPage.EconomicArea;
       volumeSize = 1;
       soundSize = 1;
       //默认没有进入任何城市
       curEnterCityID = -1;
       isFirstEnterGame = false;
       isFirstShowPurchasingWindow = false;
       isChooseNoShowWareHourseTip = false;
       noSHowWareStamp = -1;

   }
   /// <summary>
   /// 获取当前关卡ID
   /// </summary>
   /// <returns></returns>
   public int GetCurOrderLevelID()
   {
       // The list must not be empty and must grow in unlock order, since its last entry is the
       // current level; with the default {0} this returns 0.
       return alreadyUnlockCitysIDs[alreadyUnlockCitysIDs.Count - 1];
   }
   

   public int GetAllUnlockCityCount()
   {
       // Counts the ID list, not the alreadyUnlockCitysCount field.
       return alreadyUnlockCitysIDs.Count;
   }
   
   /// <summary>
   /// 检索某个城市是否解锁
   /// </summary>
   /// <param name="_cityid"></param>
   public bool  GetCityIsUnLock(int _cityid)
   {
       // Linear search of the ID list; a duplicate ID changes nothing here.
       return alreadyUnlockCitysIDs.Contains(_cityid);
   }
   
   public bool GetCityIsOpen(int _cityID)
   {
        // Compares against one less than the map row count: with 5 map rows, IDs 0 to 3 count as
        // open and 4 does not.
        return _cityID < CFGMananger.Instance.GetGameCFG<MapCFGDataAsset>()._mapCfgs.Count - 1;
   }
   

}
