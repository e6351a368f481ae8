/*
 * Singleton MonoBehaviour that holds one WCFGDataAsset and serves typed config sections from it,
 * plus level settings by ID. SetWCFGDataAsset must run before GetGameCFG or GetLevelInfo, since
 * both read through CFG.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public class CFGMananger : MonoSingleton<CFGMananger>
{
   public AssetReference _dataference;
   private WCFGDataAsset cfg;

   public WCFGDataAsset CFG
   {
       get
       {
           return cfg;
       }
   }
   

   public void SetWCFGDataAsset(WCFGDataAsset _asset)
   {
       // The first asset set is kept; later calls are ignored.
       if (cfg == null)
       {
           cfg = _asset;
       }
   }
   public  T GetGameCFG<T>() where T:BaseCFG
   {
      return CFG.GetSaveCFGInfo<T>();
   }


   public LevelCollectCFG  GetLevelInfo(int levelID)
   {
       var levels = GetGameCFG<LevelInfos>();
       // Linear search where the first matching levelID wins; a miss logs an error and returns
       // null.
       for (int i = 0; i < levels.levels.Count; i++)
       {
           if (levelID==levels.levels[i].levelID)
           {
               return levels.levels[i];
           }
       }

       Debug.LogError("为找到关卡配置，关卡ID为：" + levelID);
       return null;
   }
}
