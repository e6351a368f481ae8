/*
 * Holds inspector-set build and service settings: release state, version, game, channel and
 * platform IDs, service URLs, and the player's ID, UUID, device ID and phone number. Other
 * components read them through getters; for example, DataManager posts save data to
 * sendPlayerDataURL. Some getters fill an empty field with a default on first read and keep it in
 * the field, so later reads and the inspector show that value.
 */
using System;
using UnityEngine;

public class GameInfo : MonoBehaviour
{
    /// <summary>
    /// 版本状态：调试版读版本文件的 debug 段，发布版读 release 段
    /// </summary>
    public enum GameState
    {
        DEBUG,
        RELEASE
    }

    #region 版本及渠道配置
    public GameState GetGameState()
    {
        return State;
    }

    /// <summary>
    /// An unset field holds DEBUG, the enum's first member.
    /// </summary>
    [InspectorAddTileAndStyle("上线前请把版本置为Release", "")]
    [SerializeField]
    private GameState State;


    public string GetVersion()
    {
        return Version;
    }

    [InspectorAddTileAndStyle("版本号", "")]
    [SerializeField]
    

    private string Version= "1.0.0";

    [InspectorAddTileAndStyle("版本检验地址", "")]
    [SerializeField]
    private string CheckOssUrl = "";

    [InspectorAddTileAndStyle("游戏ID", "")]
    [SerializeField]
    private int gameID = 5;
    [InspectorAddTileAndStyle("渠道ID", "")]
    [SerializeField]
    private string channelID = "";
    [InspectorAddTileAndStyle("平台ID", "")]
    [SerializeField]
    [FenvaDexReadOnly]
    private string plantFormID = "";


    public string GetOssCheckUrl()
    {
        // This is plain concatenation, so a version of "1.0.0" turns a base of "base/" into
        // "base/1.0.0.json"; the base must end with its own separator.
        return CheckOssUrl + Version + ".json";
    }
    public string GetChannelID()
    {
        return channelID.ToString();
    }
    public string GetGameID()
    {
        // With the default of 5 this returns "5".
        return (gameID).ToString();
    }

    public string GetPlantformID()
    {
        return PlantFormID;
    }

    protected string PlantFormID
    {
        get
        {
            // When empty, the field ends up holding "0", which later reads return unchanged.
            if (string.IsNullOrEmpty(plantFormID))
            {
                plantFormID = (3).ToString();

                plantFormID= (0).ToString();

            }

            return plantFormID;
        }
        set
        {
            plantFormID = value;
        }
    }
    #endregion

    #region 网址信息借口

    [SerializeField]
    [InspectorAddTileAndStyle("电话号码", "")]
    [FenvaDexReadOnly]
    private string telePhone = "00000000000";



    [UnityEngine.Space(20)]
    [InspectorLabelChange("网络校验地址", false)]
    [FenvaDexReadOnly]
    public string netURL = "";
    [InspectorLabelChange("资源下载地址", false)]
    [FenvaDexReadOnly]
    public string downLoadUrl = "";
    [InspectorLabelChange("埋点地址", false)]
    [FenvaDexReadOnly]
    public string pointURL = "";

    [InspectorLabelChange("发送人物数据地址", false)]
    [FenvaDexReadOnly]
    public string sendPlayerDataURL = "";
    [InspectorLabelChange("人物信息查询地址", false)]
    public string playerDataSelectURL = "";

    [InspectorLabelChange("接收人物信息地址", false)]
    public string recievePlayerDataURL = "";

    #endregion
    #region 个人信息游戏ID
    [InspectorAddTileAndStyle("人物ID", "")]
    [SerializeField]
    [FenvaDexReadOnly]
    private string playerID;
    protected string PlayerID
    {
        // No default is applied, so this stays null or empty until SetPlayerID is called or the
        // inspector sets it.
        get { return playerID; }
        set { playerID = value; }
    }
    [InspectorAddTileAndStyle("UUID", "")]
    [SerializeField]
    [FenvaDexReadOnly]
    private string uuID;
    protected string UuID
    {
        get { return uuID; }
        set { uuID = value; }
    }
    [InspectorAddTileAndStyle("设备ID", "")]
    [SerializeField]
    [FenvaDexReadOnly]
    private string deviceID;
    protected string DeviceID
    {
        get
        {
            // A value set in the inspector is kept; otherwise the engine's device identifier is
            // read once and cached.
            if (string.IsNullOrEmpty(deviceID))
            {
                deviceID = SystemInfo.deviceUniqueIdentifier;
            }
            return deviceID;
        }
        set
        {
            deviceID = value;
        }
    }


    #endregion

    #region 获取方法
    public string GetPlayerID()
    {
        return PlayerID;
    }


    public void SetPlayerID(string id)
    {
        PlayerID = id;
    }

    public void SetUUID( string id)
    {
        UuID = id;
    }

    public string GetUUID()
    {
        return UuID;
    }

    public string GetDeviceID()
    {
        return DeviceID;
    }

    public string GetTel()
    {

        // Null or empty is replaced by the placeholder and written back to the field, so after
        // SetTel with an empty string, reads return the placeholder.
        if (string.IsNullOrEmpty(telePhone))
        {
            telePhone = "00000000000";
        }
        return telePhone;
    }

    /// <summary>
    /// 设置电话号码
    /// </summary>
    public void SetTel( string tel)
    {
        this.telePhone=tel;
    }

    #endregion
}
