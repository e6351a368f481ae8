/*
 * Shows a city's level-selection panel with the collection state of its specialties and souvenirs,
 * and gates entry into the level. InitWindow indexes configs and save data by nowShowLevelID, so
 * OpenWinow sets that ID and the title before calling OpenWindow. InitWindow then loads the
 * level's collected specialty ids and souvenir flags to fill the item slots, and picks a footer
 * tip. Entering first checks warehouse capacity, which may show a warning panel that continues
 * into EnterCheckWindow, and then checks physical strength before loading the level's scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelChooseWindow : HallWindowBase
{
    [HideInInspector]
    [InspectorAddTileAndStyleAttribute("标题图标","")]
    public Sprite[] sprite_Title;

    /// <summary>
    /// Stays -1 until OpenWinow sets it; every lookup in this class indexes by it.
    /// </summary>
    [InspectorLabelChangeAttribute("当前展示的关卡ID", true)]
    public int nowShowLevelID = -1;

    [InspectorAddTileAndStyleAttribute("特产Item","")]
    public List<LevelChoose_SpecialCollectItem> specialItem = new List<LevelChoose_SpecialCollectItem>();

    [InspectorAddTileAndStyleAttribute("纪念品Item","")]
    public List<LevelChoose_SouvenirItem> souvenirItem = new List<LevelChoose_SouvenirItem>();

    [InspectorAddTileAndStyleAttribute("收集品详情TC","")]
    public CollectInfoTC_Hall infoWindow;

    [InspectorAddTileAndStyleAttribute("纪念品详情TC", "")]
    public SouInfoTC_Hall souWindow;

    [Header("大厅数据")]
    private HallDataAsset _hallData;
    private WareHourseDataAsset _wareHourseDataAsset;
    private MapCFGDataAsset _mapCfg;

    [Header("底部文字")]
    public Text _footInfo;

    [Header("标题图片后缀")]
    public Text _titleName;

    [Header("仓库容量检测面板")]
    public LevelChoose_WarehourseNoSpace _levelChooseWarehourseNoSpace;
    /// <summary>
    /// Entry shows the capacity warning when remaining warehouse space is at or below this value.
    /// </summary>
    public int _wareHourseThreshold;


    private List<int> specialGetID = new List<int>();
    private List<bool> souvenirIsGet = new List<bool>();
    private void FlashFootInfo()
    {
        MapCFG _cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>()._mapCfgs[nowShowLevelID];
        _footInfo.text = string.Format("收集{0}个纪念品可招人代购", _cfg._unlockThreshold);

        // Random.value lies in 0..1, so about half of the openings replace the unlock-threshold
        // text with the interaction tip.
        if(UnityEngine.Random.value <= 0.5f)
        {
            _footInfo.text = string.Format(" 多和地图中的人物互动 可能会触发隐藏任务");
        }
    }
    protected override void InitWindow()
    {
        base.InitWindow();
        InitItems();
        FlashFootInfo();
    }

    public void OpenWinow(int levelID)
    {
        nowShowLevelID = levelID;
        _mapCfg = _mapCfg ?? MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        _titleName.text = _mapCfg._mapCfgs[nowShowLevelID]._mapName;
        OpenWindow();
    }
    private void InitItems()
    {
        _hallData = _hallData ?? MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        _wareHourseDataAsset = _wareHourseDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset;
        // Both lists come from the save data of the level being shown.
        specialGetID = MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(nowShowLevelID).AlreadyCollectedSpecialProductsIDs;
        souvenirIsGet = MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(nowShowLevelID).SouvenirIsGet;
        InitCollect();
        InitSouvenir();
    }
    
    private void InitCollect()
    {

        Sprite[] baseSprite = MonoSingleton<HallRoomSprite>.Instance._specialtySprites;
        specialGetID.Sort();
        for (int i = 0; i < HCUtils.SpecialtyCountPerCity; i++)
        {
            // Slot i maps to an absolute specialty id for this city. The second Init argument is
            // true when that id is not in the collected list; the sort above does not affect this
            // check.
            int id = HCUtils.ConvertToAbsoluteID(i, nowShowLevelID);
            if (specialGetID.Contains(id))
            {
                specialItem[i].Init(MonoSingleton<HallRoomSprite>.Instance._specialtySprites[id], false, id);
            }
                
            else
                specialItem[i].Init(MonoSingleton<HallRoomSprite>.Instance._specialtySprites[id], true, id);
            specialItem[i].InitBtn(infoWindow);
        }
    }
    /// <summary>
    /// 初始化纪念品
    /// </summary>
    private void InitSouvenir()
    {
        List<int> idList = new List<int>();
        for (int i = 0;i < souvenirItem.Count;i++)
        {
            // Souvenir ids are consecutive per city: slot i of level L is i + L ×
            // SouvenirCountPerCity.
            idList.Add(i + HCUtils.SouvenirCountPerCity * nowShowLevelID);
        }

        for (int i = 0;i < souvenirItem.Count; i++)
        {
            // If an id runs past the sprite array, an error is logged and the loop stops, so the
            // remaining slots keep their previous state.
            if (idList[i] >= MonoSingleton<HallRoomSprite>.Instance._souvenirSprites.Length)
            {
                Debug.LogError("图片没有找到！请添加图片");return;
            }
            // The second argument is true while the souvenir is not collected. souvenirIsGet is
            // indexed by slot, not by absolute id.
            souvenirItem[i].Init(MonoSingleton<HallRoomSprite>.Instance._souvenirSprites[idList[i]], !souvenirIsGet[i], idList[i]);
            souvenirItem[i].InitBtn(souWindow);
        }
    }

    #region Btn

    public void BtnClick_EnterGame()
    {
        // At or below the threshold, the warning panel receives EnterCheckWindow as its
        // continuation instead of the panel entering directly.
        if (_wareHourseDataAsset.WarehourseRemainingCount <= _wareHourseThreshold)
        {
            _levelChooseWarehourseNoSpace.Init(EnterCheckWindow);
            return;
        }
        EnterCheckWindow();

    }
    private void EnterCheckWindow()
    {
        Debug.Log("检测体力！");
        // With enough physical strength for one entry, the city id is recorded for the loaded
        // scene, today's entry count goes up, and the scene named for this level is loaded.
        if (MonoSingleton<HallRoomService>.Instance.DeterminePhysicalStrengthIsEnough(1))
        {
            _hallData.CurEnterCityID = nowShowLevelID;
            MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.TodayEnterLevelCount++;
            MonoSingleton<SceneTranslation>.Instance.LoadScene(LevelNameDic.LevleNameDictionary[nowShowLevelID]);
        }

        MonoSingleton<HallRoomService>.Instance.ChangePhysicalStrength(-1);

    }
    #endregion
}
