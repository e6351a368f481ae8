/*
 * Debug panel whose button handlers write directly into the locally saved player, level and
 * warehouse data held by DataManager. Each handler parses its InputField text with
 * HCUtils.StringToInt, applies the change and then shows the result as a tip through TipsMgr. The
 * toggles supply the true or false states for the souvenir flags.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 作弊器
/// </summary>
public class Cheat : MonoBehaviour
{

    public InputField inputGold;
    public InputField input_Stre;
    public InputField input_Sou;
    public Toggle toggle;
    public InputField input_SouCity;
    public Toggle toggleCity;


    public InputField input_CollectID;
    public InputField input_CollectCount;

    public InputField input_changeGlod;


    public void Z1_BtnCLick_GoldCHnage()
    {
        // Sets gold to the parsed value outright, whereas Z7_ChangeGold adds its value to the
        // current total.
        int gold=HCUtils.StringToInt(inputGold.text);
        DataManager.Instance.localSaveStruct.PlayerDataAsset.GoldCount =gold;

        TipsMgr.Instance.GetTipsFc().OpenWindow(string.Format("修改金币为{0}", gold), false);
    }

    public void Z2_BtnCLick_StreChange()
    {

        int strength = HCUtils.StringToInt(input_Stre.text);
        DataManager.Instance.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount = strength;

        TipsMgr.Instance.GetTipsFc().OpenWindow(string.Format("修改体力为{0}", strength), false);

    }


    public void Z3_ChangeSouSingle()
    {
        int baseSouID = HCUtils.StringToInt(input_Sou.text);
        // The typed ID is a base ID. HCUtils maps it first to its city and then to an index
        // relative to that city, which selects the SouvenirIsGet entry.
        int city = HCUtils.BaseRelativeIDGetCityID(baseSouID, true);
        int relitveCity = HCUtils.ConvertToRelativeID(baseSouID, city, true);

        DataManager.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(city).SouvenirIsGet[relitveCity] = toggle.isOn;

        TipsMgr.Instance.GetTipsFc().OpenWindow(string.Format("设置city:{0},souID:{1}的纪念品获得状态为{2}", city, relitveCity, toggle.isOn), false);
    }

    public void Z4_ChangeSouCity()
    {
        int city = HCUtils.StringToInt(input_SouCity.text);

        // Sets every souvenir of the typed city at once, using toggleCity rather than toggle.
        DataManager.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(city).SetAllSouGetState(toggleCity.isOn);

        TipsMgr.Instance.GetTipsFc().OpenWindow(string.Format("设置关卡:{0}的所有纪念品状态为{1}", city, toggleCity.isOn), false);
    }


    public void Z5_AddCollectCount()
    {
        int id = HCUtils.StringToInt(input_CollectID.text);
        int count = HCUtils.StringToInt(input_CollectCount.text);
        DataManager.Instance.localSaveStruct.WareHourseDataAsset.ADDItemsSingle(id, count);

        TipsMgr.Instance.GetTipsFc().OpenWindow(string.Format("增加特产品 ID:{0},个数{1}", id, count), false);

    }


    public void Z6_FlashAdCOunt()
    {
        // The tip is built before the reset so that it can still report the old count.
        TipsMgr.Instance.GetTipsFc().OpenWindow(string.Format("刷新广告次数成功，刷新前前次数{0},现在次数0", DataManager.Instance.localSaveStruct.PersistenceDataAsset.GetTodaySeeAdCount()), false);
        DataManager.Instance.localSaveStruct.PersistenceDataAsset.SetTodaySeeAdCount(0);
    }

    public void Z0_BackHome()
    {
        // Key -1 in LevleNameDictionary is the same entry the audio manager uses for the hall
        // music.
        SceneTranslation.Instance.LoadScene(LevelNameDic.LevleNameDictionary[-1]);
    }

    public void Z7_ChangeGold()
    {
        int number = HCUtils.StringToInt(input_changeGlod.text);
        DataManager.Instance.localSaveStruct.PlayerDataAsset.GoldCount += number;
        TipsMgr.Instance.GetTipsFc().OpenWindow(string.Format("修改{0},修改后金币为{1}", number, DataManager.Instance.localSaveStruct.PlayerDataAsset.GoldCount), false);

    }
}
