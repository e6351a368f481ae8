/*
 * Defines the local save container and the JSON conversion used for it. LocalSaveStruct groups
 * every save section and creates a default instance of each in its constructor. JsonConversion
 * serializes any object with Unity's JsonUtility, passing the text through EnCrypt after writing
 * and through DesCrypt before reading. Both hooks return their input unchanged, so the JSON is
 * written and read as plain text.
 */
using System;
using UnityEngine;

/// <summary>
/// Empty base type that LocalSaveStruct derives from.
/// </summary>
public class BaseLocalData
{

}

//Encryption 加密
public static class JsonConversion
{
    public static bool isEncrypt = false;    //是否开启加密

    /// <summary>
    /// Json字符串转类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="_value"></param>
    /// <returns></returns>
    public static T JsonToClass<T>(string _value)
    {
        // The decrypt hook runs before parsing, matching GetClassToJson, which encrypts after
        // serializing; the two hooks must stay exact inverses for saved data to load.
        _value = DesCrypt(_value);
        // JsonUtility.FromJson needs a serializable class or struct and fills its public and
        // SerializeField fields; it cannot parse a top-level array or dictionary.
        return JsonUtility.FromJson<T>(_value); //返回兑换结果
    }
    /// <summary>
    /// 类转Json字符串
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static string GetClassToJson(object obj)
    {
        return EnCrypt(JsonUtility.ToJson(obj));
    }
    /// <summary>
    /// 字符串解密
    /// </summary>
    /// <param name="jiemi"></param>
    /// <returns></returns>
    private static string DesCrypt(string jiemi)
    {
        // Returns its input unchanged, so the text reaches the JSON parser exactly as stored.
        return jiemi;
    }
    /// <summary>
    /// 字符串加密
    /// </summary>
    /// <param name="jiami"></param>
    /// <returns></returns>
    private static string EnCrypt(string jiami)
    {
        return jiami;
    }
}

/// <summary>
/// 本地化数据结构体
/// </summary>
[Serializable]
public class LocalSaveStruct : BaseLocalData
{
    /// <summary>
    /// JsonUtility writes each public field whose type is marked Serializable; a section type
    /// without that mark is left out of the saved JSON.
    /// </summary>
    [InspectorAddTileAndStyleAttribute("基础信息", "")]
    [UnityEngine.SerializeField]
    public PlayerBasic PlayerBasicDataAsset;                              //基础信息

    [InspectorAddTileAndStyleAttribute("仓库信息", "")]
    [UnityEngine.SerializeField]
    public WareHourseDataAsset WareHourseDataAsset;                        //仓库信息

    [InspectorAddTileAndStyleAttribute("人物信息", "")]
    [UnityEngine.SerializeField]
    public PlayerDataAsset PlayerDataAsset;                                 //人物信息

    [InspectorAddTileAndStyleAttribute("代购信息", "")]
    [UnityEngine.SerializeField]
    public PurchasingDataAsset PurchasingDataAsset;                     //代购信息

    [InspectorAddTileAndStyleAttribute("订单信息", "")]
    [UnityEngine.SerializeField]
    public OrderDataAsset OrderDataAsset;                                //订单信息

    [InspectorAddTileAndStyleAttribute("招聘信息新", "")]
    [UnityEngine.SerializeField]
    public RecuitmentDataAsset_New RecuitmentDataAssetNew;                       //招聘信息

    [InspectorAddTileAndStyleAttribute("大厅信息", "")]
    [UnityEngine.SerializeField]
    public HallDataAsset HallDataAsset;                                           //大厅信息

    [InspectorAddTileAndStyleAttribute("关卡信息", "")]
    [UnityEngine.SerializeField]
    public LevelDataAsset LevelDataAsset;                                           //关卡信息

    [InspectorAddTileAndStyleAttribute("持久化广告数据", "")]
    [UnityEngine.SerializeField]
    public PersistenceDataAsset PersistenceDataAsset;                             //持久化广告数据

    [InspectorAddTileAndStyleAttribute("新手指引数据", "")]
    [UnityEngine.SerializeField]
    public NewGuideDataAsset NewGuideDataAsset;                                 //新手指引

    [InspectorAddTileAndStyleAttribute("统计端数据", "")]
    [UnityEngine.SerializeField]
    public StatisticsDataAsset StatisticsDataAsset;                                 //统计端数据

    /// <summary>
    /// 构造函数赋初值
    /// </summary>
    public LocalSaveStruct()
    {
        // Every section starts as a fresh default instance, so a new save has no null sections and
        // callers can read any of them without null checks.
        WareHourseDataAsset = new WareHourseDataAsset();
        PlayerDataAsset = new PlayerDataAsset();
        PurchasingDataAsset = new PurchasingDataAsset();
        OrderDataAsset = new OrderDataAsset();
        RecuitmentDataAssetNew = new RecuitmentDataAsset_New();
        LevelDataAsset = new LevelDataAsset();
        HallDataAsset = new HallDataAsset();
        PersistenceDataAsset = new PersistenceDataAsset();
        NewGuideDataAsset = new NewGuideDataAsset();
        StatisticsDataAsset = new StatisticsDataAsset();

        PlayerBasicDataAsset = new PlayerBasic();
    }
}
