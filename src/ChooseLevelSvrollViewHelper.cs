/*
 * Sizes and positions the city list inside a ScrollRect and scrolls it to a chosen city.
 * ChooseScrollViewInit reads the hall save data and map config, subscribes FlashScrollView to
 * scroll changes, lays out the content, then scrolls to the city last entered. FlashScrollView
 * moves a background with the scroll position and shows a cloud animation near the top of the
 * list. Positioning reads module transforms from ChooseLevelsService, and LevleModuelService calls
 * FlashContentSize and FlashScrollViewVlaue after a city is unlocked.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChooseLevelSvrollViewHelper : MonoBehaviour
{
    public ScrollRect _ScrollRect;
    [Header("间隔")]
    public int _spadding;
    [Header("每个物品高度")]
    public int _levelModuleheight;
    [Header("初始间隔")]
    public int _startSpadding;
    [HideInInspector]
    public HallDataAsset _HallData;
    private MapCFGDataAsset _mapCfg;

    public ItemAni _cloudAni;

    public Transform _smoothBg;

    [Header("Canvas")]
    public RectTransform _canvasRactrna;

    public ChooseLevelsService _Choose;

    private int _tempCount;
    public void FlashScrollViewVlaue()
    {
        Positioning(_HallData.GetCurOrderLevelID());
    }
    public void PositionFingerCity(int _cityID)
    {
        // Rejects IDs below zero or above GetCurOrderLevelID, logging an error and leaving the
        // scroll unchanged; this means -1, which Positioning handles, never reaches it from here.
        if (_cityID < 0 || _cityID > _HallData.GetCurOrderLevelID())
        {
            Debug.LogError(string.Format("定位城市ID--->{0} 有误!", _cityID));
            return;
        }
        Positioning(_cityID);
    }

    private void Start()
    {
        ChooseScrollViewInit();
    }
    public void ChooseScrollViewInit()
    {
        // Data and config must be loaded before Init and Positioning, because both read _HallData
        // and _mapCfg.
        _HallData = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        _mapCfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<MapCFGDataAsset>();
        _ScrollRect.onValueChanged.AddListener(FlashScrollView);
        Init();
        // Positioning runs last so it measures modules that Init has already laid out.
        Positioning(_HallData.CurEnterCityID);
    }

    private void FlashScrollView(Vector2 _vector2)
    {
        if (_HallData.GetAllUnlockCityCount() >= 0)
        {

            // The background moves 100 units over the whole scroll range: at normalized y 1 it
            // sits at -200, and at 0 it sits at -300.
            _smoothBg.transform.localPosition = new Vector3(0, -300 + _ScrollRect.normalizedPosition.y * 100, 0);

            // In a ScrollRect, normalized y of 1 is the top, so the cloud shows only in the top
            // 15% of the scroll range.
            if (_ScrollRect.normalizedPosition.y <= 1 && _ScrollRect.normalizedPosition.y >= 0.85f)
            {
                _cloudAni.PlayShow(null);
            }
            else
            {

                _cloudAni.PlayBack(null);
            }

        }
        else
        {

            _cloudAni.PlayBack(null);
        }

    }
    public void Init()
    {
        //当前解锁的城市数目
        int _curContentOwnCityCount = _HallData.AlreadyUnlockCitysIDs.Count + 1;
        // One row past the unlocked cities, capped at the config count. For example, 3 unlocked of
        // 10 maps gives 4 rows, while 10 unlocked gives 11, which is clamped to 10.
        if (_curContentOwnCityCount >= _mapCfg._mapCfgs.Count)
        {
            _curContentOwnCityCount = _mapCfg._mapCfgs.Count;
        }
        // One extra row is added while the unlock count is below maps-1. For example, 4 rows,
        // height 200, spacing 20, start 50 and one extra row give 5*220+50 = 1150.
        _ScrollRect.content.sizeDelta = new Vector2(0, (_curContentOwnCityCount + (_HallData.GetAllUnlockCityCount() < (_mapCfg._mapCfgs.Count - 1) ? 1 : 0)) * (_levelModuleheight + _spadding) + _startSpadding);
        //每个城市物品都调整位置
        for (int i = 0; i < _curContentOwnCityCount; i++)
        {
            _ScrollRect.content.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = new Vector3(0, (_levelModuleheight + _spadding) * i + _startSpadding);
        }
        // This runs after the loop above and sets localPosition for every child, not only the
        // first _curContentOwnCityCount, using the same row pitch.
        FlashCityObjPos();
        _cloudAni.Bron();
    }

    public void FlashContentSize()
    {
        _Choose.FlashCityUnlockButton();
        // Rows are the unlocked count plus 2, or plus 1 once the unlock count reaches maps-1. For
        // example, 3 unlocked of 10 maps gives 5 rows.
        int _curContentOwnCityCount = _HallData.GetAllUnlockCityCount() + (_HallData.GetAllUnlockCityCount() < (_mapCfg._mapCfgs.Count - 1) ? 2 : 1);

        _ScrollRect.content.sizeDelta = new Vector2(0, _curContentOwnCityCount * (_levelModuleheight + _spadding) + _startSpadding);
    }

    private void FlashCityObjPos()
    {
        for (int j = 0; j < _ScrollRect.content.transform.childCount; ++j)
        {

            // Child j sits at start + j*(spacing+height). With start 50, spacing 20 and height
            // 200, child 2 sits at 490.
            _ScrollRect.content.transform.GetChild(j).localPosition = new Vector3(0, _startSpadding + (j) * (_spadding + _levelModuleheight));
        }
    }
    private void Positioning(int _curcityID)
    {
        // -1 snaps the content to the origin. It then fires onValueChanged by hand so the
        // background and cloud update; FlashScrollView ignores the vector and reads
        // normalizedPosition.
        if (_curcityID == -1)
        {
            _ScrollRect.content.anchoredPosition3D = Vector3.zero;
            _ScrollRect.onValueChanged.Invoke(Vector2.zero);
            return;
        }

        // Centres the module on the canvas: its local y is measured against half the canvas height
        // and the result is negated to scroll the content. The spacing of the cities before it is
        // counted in pixels ((id-1) gaps).
        float y = -(_startSpadding + (_curcityID > 0 ? _curcityID - 1 : _curcityID) * _spadding + Mathf.Abs((_canvasRactrna.sizeDelta.y / 2) - _Choose.GetLevelMoudleServices[_curcityID].transform.localPosition.y));
        // City 0 snaps straight to the origin with no tween, and the y computed above is
        // discarded. The module list is still indexed by the ID first, so the ID must lie inside
        // that list.
        if (_curcityID == 0)
        {
            y = 0;
            _ScrollRect.content.anchoredPosition3D = Vector3.zero;
            return;
        }
        // Tweens anchoredPosition3D from its current value to (0, y, 0) over 0.6 seconds.
        DOTween.To(
            () => _ScrollRect.content.anchoredPosition3D,
            xx => _ScrollRect.content.anchoredPosition3D = xx,

             new Vector3(0, y, 0),
             0.6f);
    }

}
