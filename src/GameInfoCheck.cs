/*
 * Runs the startup checks that decide whether the player may enter the game, reporting progress
 * through OnShowSlider and ending in onResourcemonitoring. The enter button starts a remote config
 * read, picked by debug or release state and then by platform. That config either blocks entry or
 * chooses the networked or the standalone flow. The networked flow asks the server for URLs and a
 * version verdict, then checks the player and signature, then settles which save to use. The
 * standalone flow loads the local save and may set the clock from a web time reply. Network
 * failures offer a retry of the failed step, and refusals quit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;

public class GameInfoCheck : MonoBehaviour
{
    /// <summary>
    /// Hidden, and _slider shown, when the enter button is pressed.
    /// </summary>
    public GameObject obj;
    public GameObject _slider;

    private GameInfo gameInfo;
    /// <summary>
    /// Looks up the GameConfig scene object on first use and caches it. Later reads skip the Find.
    /// </summary>
    public GameInfo GameInfo
    {
        get
        {
            if (gameInfo == null)
            {
                gameInfo = GameObject.Find("GameConfig").GetComponent<GameInfo>();
            }
            return gameInfo;
        }
        set
        {
            gameInfo = value;
        }
    }


    private DataManager dataMgr;
    /// <summary>
    /// Same lazy lookup as GameInfo, but for the SaveData child of GameConfig.
    /// </summary>
    public DataManager DataMgr
    {
        get
        {
            if (dataMgr == null)
            {
                dataMgr = GameObject.Find("GameConfig/SaveData").GetComponent<DataManager>();
            }
            return dataMgr;
        }
        set
        {
            dataMgr = value;
        }
    }

    /// <summary>
    /// These three flags are filled from the remote config in CheckOssInfo. isNet picks the flow,
    /// and isSetTime is read by SingleFlow.
    /// </summary>
    private bool isCanEnterGame;
    private bool isSetTime;
    private bool isNet;

    /// <summary>
    /// Receives a status text and a bar value, 0 or 1. It is raised without a null check, so a
    /// handler must be attached before the flow starts.
    /// </summary>
    public delegate void onShowSlider(string title, float _slidervlaue);
    public event onShowSlider OnShowSlider;

    /// <summary>
    /// Called by ResourceCheck with GameInfo.downLoadUrl at the end of every branch that lets the
    /// player in.
    /// </summary>
    public delegate void OnResourcemonitoring(string url);
    public OnResourcemonitoring onResourcemonitoring;

    public void Z_BtnClick_EnterGame()
    {
        HCUtils.Hide(obj);
        HCUtils.Show(_slider);
        CheckOssVersion();
        // Sends the statistics event as soon as the check coroutine is started, not after it
        // succeeds.
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("game_in");
    }


    public void Start()
    {
        if (SceneManager.GetActiveScene().name == "App")
        {
        }
    }

    #region API校验
    /// <summary>
    /// 校验基本信息，如果是ios游戏可否进行
    /// </summary>
    void CheckOssVersion()
    {
        Debug.Log("开始游戏模式校验!");
        OnShowSlider("游戏信息校验中...", 0);
        StartCoroutine(CheckOssInfo());
    }

    /// <summary>
    /// 校验OSS存储的版本基本信息
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckOssInfo()
    {
        // Reads the remote config with a 5-second timeout. The using block disposes the request
        // once the coroutine finishes.
        using (UnityWebRequest webRequest = UnityWebRequest.Get(GameInfo.GetOssCheckUrl()))
        {
            webRequest.timeout = 5;
            yield return webRequest.SendWebRequest();

            // On an HTTP error, both buttons quit. On a network error, OK restarts the whole check
            // through CheckOssVersion.
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                if (webRequest.isHttpError)
                {
                    OnShowSlider("校验失败。", 0);
                    MessageBox.Show("提示！", "未找到版本信息，请联系客服解决问题！版本号：" + GameInfo.GetVersion(), "确定", "退出").onComplete += id =>
                    {
                        switch (id)
                        {
                            case MessageBox.EventId.OK:
                                Application.Quit();
                                break;
                            default:
                                Application.Quit();
                                break;
                        }
                    };
                }

                else if (webRequest.isNetworkError)
                {
                    OnShowSlider("网络故障。", 0);
                    MessageBox.Show("提示！", "找不到网络，请确保手机已经联网", "重试", "退出").onComplete += id =>
                    {
                        switch (id)
                        {
                            case MessageBox.EventId.OK:
                                CheckOssVersion();
                                break;
                            default:
                                Application.Quit();
                                break;
                        }
                    };
                }
            }
            else
            {
                // Descends two levels of keys. The top level is "debug" or "release" by game
                // state, then the platform. Any platform other than Android or iOS reads
                // "windows". A release Android build reads info1["release"]["android"].
                IDictionary info1 = Json.Deserialize(webRequest.downloadHandler.text) as IDictionary;

                IDictionary info2 = HCUtils.DicToDic(info1, GameInfo.GetGameState() == GameInfo.GameState.DEBUG ? "debug" : "release");

                IDictionary info3;

                if (HCUtils.IsAndroid)
                {
                    info3 = HCUtils.DicToDic(info2, "android");
                }
                else if (HCUtils.IsiOS)
                {
                    info3 = HCUtils.DicToDic(info2, "ios");
                }
                else
                {
                    info3 = HCUtils.DicToDic(info2, "windows");
                }

                // Missing keys fall back to false, an empty string or 0, so a config lacking
                // isCanPlay blocks entry.
                isCanEnterGame = HCUtils.DicToBool(info3, "isCanPlay", false);
                string isCanEnterGameError = HCUtils.DicToString(info3, "LimitInfo", "");
                isNet = HCUtils.DicToBool(info3, "isNet", false);
                isSetTime = HCUtils.DicToBool(info3, "isSetTime", false);

                // pointURL and downLoadUrl may be replaced later by the address server in
                // GetNetAdress.
                GameInfo.netURL = HCUtils.DicToString(info3, "checkURL", "");
                GameInfo.downLoadUrl = HCUtils.DicToString(info3, "downLoadUrl", "");
                GameInfo.pointURL = HCUtils.DicToString(info3, "pointUrl", "");

                MonoSingleton<ADMgr>.Instance.maxDailyAdSeeCount = HCUtils.DicToInt(info3, "adLimitCount", 0);

                // There are three outcomes. If play is allowed, isNet chooses the flow. If play is
                // refused without LimitInfo, a generic expired-version message is shown. If play
                // is refused with LimitInfo, that text is shown. Both refusals quit on either
                // button.
                if (isCanEnterGame)
                {
                    OnShowSlider("游戏信息校验成功。", 1);
                    if (isNet)
                    {
                        NetFlow();
                    }
                    else
                    {
                        SingleFlow();
                    }
                }
                else if (string.IsNullOrEmpty(isCanEnterGameError))
                {
                    OnShowSlider("版本错误。", 0);

                    MessageBox.Show("提示！", "此版本已经过期！(版本号：" + GameInfo.GetVersion()
                        + "）请到商店下载最新的版本进行游戏！", "退出", "退出").
                        onComplete += (id) =>
                        {
                            switch (id)
                            {
                                case MessageBox.EventId.OK:
                                    Application.Quit();
                                    break;
                                default:
                                    Application.Quit();
                                    break;
                            }
                        };
                }
                else
                {
                    OnShowSlider("错误", 0);
                    MessageBox.Show("提示！", isCanEnterGameError, "退出", "退出").
                    onComplete += (id) =>
                    {
                        switch (id)
                        {
                            case MessageBox.EventId.OK:
                                Application.Quit();
                                break;
                            default:
                                Application.Quit();
                                break;
                        }
                    };
                }
            }
        }
    }
    #endregion  
  
    #region 联网模式  
    void NetFlow()
    {
        Debug.Log("开始联网模式！");
        OnShowSlider("获取网络地址中...", 0);
        GetAdress();
    }

    /// <summary> 
    /// 网络连接请求 
    /// </summary> 
    void GetAdress()
    {
        Debug.Log("开始网络校验");
        StartCoroutine(GetNetAdress());
    }

    /// <summary> 
    /// 获取可以登录的IP数据 
    /// </summary> 
    /// <returns>The text.</returns> 
    private IEnumerator GetNetAdress()
    {
        // Posts the JSON from GetAdressRequestStr to netURL, the checkURL taken from the remote
        // config.
        using (var request = new UnityWebRequest(GameInfo.netURL, UnityWebRequest.kHttpVerbPOST))
        {
            byte[] bodyRaw = System.Text.Encoding.Default.GetBytes(GetAdressRequestStr());
            request.uploadHandler = (UploadHandler)new UploadHandlerRaw(bodyRaw);
            request.SetRequestHeader("Content-Type", "application/json");
            request.downloadHandler = (DownloadHandler)new DownloadHandlerBuffer();

            request.timeout = 5;
            yield return request.SendWebRequest();
            if (request.isHttpError || request.isNetworkError)
            {
                OnShowSlider("网络故障。", 0);
                MessageBox.Show("提示！", "找不到网络，获取服务器信息失败,请确保手机已经联网", "重试", "退出").onComplete += id =>
                {
                    switch (id)
                    {
                        case MessageBox.EventId.OK:
                            GetAdress();
                            break;
                        default:
                            Application.Quit();
                            break;
                    }
                };
            }
            else
            {
                string str = request.downloadHandler.text.ToString();
                Debug.Log("地址信息:" + str);
                IDictionary info = Json.Deserialize(str) as IDictionary;

                // whether_play defaults to true and isMust to 0, so an answer missing both lets
                // the player continue. whether_play is tested first, so its note wins over the
                // update message.
                int isMust = HCUtils.DicToInt(info, "isMust", 0);
                bool whether_play = HCUtils.DicToBool(info, "whether_play", true);

                if (whether_play == false)
                {
                    OnShowSlider("版本错误。", 0);
                    MessageBox.Show("提示！", HCUtils.DicToString(info, "note", ""), "退出", "退出").
                    onComplete += (id) =>
                    {
                        switch (id)
                        {
                            case MessageBox.EventId.OK:
                                Application.Quit();
                                break;
                            default:
                                Application.Quit();
                                break;
                        }
                    };
                }
                else if (isMust != 0)
                {
                    OnShowSlider("版本错误。", 0);
                    MessageBox.Show("提示！", "游戏有新版本，请前往应用商店更新！", "退出", "退出").onComplete += id =>
                    {
                        switch (id)
                        {
                            case MessageBox.EventId.OK:
                                Application.Quit();
                                break;
                            default:
                                Application.Quit();
                                break;
                        }
                    };
                }
                else
                {
                    // pointURL is overwritten even when maidian_url is empty, and an empty value
                    // turns self-counting off. Otherwise the batch size comes from config_maidian,
                    // with 5 as the default.
                    GameInfo.pointURL = HCUtils.DicToString(info, "maidian_url", "");
                    if (string.IsNullOrEmpty(GameInfo.pointURL))
                    {
                        MonoSingleton<StatisticsMgr>.Instance.isOpenSelfCount = false;
                    }
                    else
                    {
                        MonoSingleton<StatisticsMgr>.Instance.isOpenSelfCount = true;
                        MonoSingleton<StatisticsMgr>.Instance.onceSendPointCount = HCUtils.DicToInt(info, "config_maidian", 5);
                        MonoSingleton<StatisticsMgr>.Instance.URL = GameInfo.pointURL;
                    }

                    GameInfo.sendPlayerDataURL = HCUtils.DicToString(info, "dataasset_url", "");
                    // Seeds HallTimeService with the server time, or 0 if it is absent.
                    // GetSignCode reads the timestamp from this service later.
                    Singleton<HallTimeService>.Instance.SetStartTime(HCUtils.DicToLong(info, "time", 0));
                    GameInfo.recievePlayerDataURL = HCUtils.DicToString(info, "getuserdata_url", "");
                    GameInfo.playerDataSelectURL = HCUtils.DicToString(info, "playercheck_url", "");
                    // This update URL is what ResourceCheck passes on to onResourcemonitoring in
                    // the networked flow.
                    GameInfo.downLoadUrl = HCUtils.DicToString(info, "updateUrl", "");
                    OnShowSlider("信息交换成功。", 1);
                    SelectPlayerInfo();
                }
            }
        }

    }

    /// <summary>
    /// Builds {"Signature_Verification": {curVersionNo, platformId, gameId, channelId}} as JSON.
    /// </summary>
    string GetAdressRequestStr()
    {
        Dictionary<string, string> paramcer = new Dictionary<string, string>();
        paramcer.Add("curVersionNo", GameInfo.GetVersion());
        paramcer.Add("platformId", GameInfo.GetPlantformID());
        paramcer.Add("gameId", GameInfo.GetGameID());
        paramcer.Add("channelId", GameInfo.GetChannelID());

        Dictionary<string, Dictionary<string, string>> send = new Dictionary<string, Dictionary<string, string>>();
        send.Add("Signature_Verification",paramcer);
        var sendJson = Json.Serialize(send);
        Debug.Log("==============>发送版本信息检验" + sendJson);
        return sendJson;
    }

    /// <summary>
    /// Reads the app's first signing signature through Android JNI. It concatenates that
    /// signature's hash code, 32 characters of its char string from index 15, and the current
    /// HallTimeService timestamp. For example, a hash of -42, characters c and a timestamp of 1000
    /// give "-42" + c + "1000". It returns "IOS" when there are no signatures. With isEncrypt the
    /// result is passed through AESEncryption.
    /// </summary>
    string GetSignCode(bool isEncrypt)
    {
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        string pkName = currentActivity.Call<string>("getPackageName");
        int signatureFlag = pm.GetStatic<int>("GET_SIGNATURES");

        AndroidJavaObject[] irr = pm.Call<AndroidJavaObject>
            ("getPackageInfo", pkName, signatureFlag).Get<AndroidJavaObject[]>("signatures");
        if (irr == null || irr.Length == 0) { return "IOS"; }
        int pkhashCode = irr[0].Call<int>("hashCode");
        string chars = irr[0].Call<string>("toCharsString").Substring(15, 32);
        StringBuilder builder = new StringBuilder();
        builder.Append(pkhashCode);
        builder.Append(chars);
        builder.Append(Singleton<HallTimeService>.Instance.GetCurTimeStamp());

        HCUtils.DLog(pkhashCode);
        HCUtils.DLog(chars);
        HCUtils.DLog(Singleton<HallTimeService>.Instance.GetCurTimeStamp());
        HCUtils.DLog(builder);
        HCUtils.DLog(AESEncryption.EncrcryptionRStr(builder.ToString()));

        if (isEncrypt)
        {
            return AESEncryption.EncrcryptionRStr(builder.ToString());
        }
        return builder.ToString();
    }

    /// <summary>
    /// 查询用户信息
    /// </summary>
    void SelectPlayerInfo() {
        Debug.Log("开始查询人物信息");
        OnShowSlider("玩家数据加载中...", 0);
        StartCoroutine(SelectNetPlayerInfo());
    }

    /// <summary>
    /// Posts the player check, including the signature code, to playerDataSelectURL from the
    /// address server.
    /// </summary>
    private IEnumerator SelectNetPlayerInfo()
    {
        using (var request = new UnityWebRequest(GameInfo.playerDataSelectURL, UnityWebRequest.kHttpVerbPOST))
        {
            byte[] bodyRaw = System.Text.Encoding.Default.GetBytes(GetSelectPlayerInfoStr());
            request.uploadHandler = (UploadHandler)new UploadHandlerRaw(bodyRaw);
            request.SetRequestHeader("Content-Type", "application/json");
            request.downloadHandler = (DownloadHandler)new DownloadHandlerBuffer();

            request.timeout = 5;
            yield return request.SendWebRequest();
            if (request.isHttpError || request.isNetworkError)
            {
                OnShowSlider("网络故障。", 0);
                MessageBox.Show("提示！", "找不到网络，获取查询人物信息失败,请确保手机已经联网", "重试", "退出").onComplete += id =>
                {
                    switch (id)
                    {
                        case MessageBox.EventId.OK:
                            SelectPlayerInfo();
                            break;
                        default:
                            Application.Quit();
                            break;
                    }
                };
            }
            else
            {
                string str = request.downloadHandler.text.ToString();
                Debug.Log("人物查询存在信息:" + str);
                IDictionary info = Json.Deserialize(str) as IDictionary;
                // Stores playerId and uuid before any branch, because GetGetPlayerInfoStr and the
                // new-player save both read them from GameInfo.
                GameInfo.SetPlayerID(HCUtils.DicToString(info, "playerId","" ));
                GameInfo.SetUUID(HCUtils.DicToString(info, "uuid", "" ));
                // Missing keys mean a new player who uses local data with normal data. A missing
                // iscertright, however, counts as a failed signature check.
                bool isNewPlayer = HCUtils.DicToBool(info, "type", true);
                bool isUseLocalData = HCUtils.DicToBool(info, "isuselocaldata", true);
                bool isPlayerDataNormal = HCUtils.DicToBool(info, "isplayerdatanormal", true);

                if (HCUtils.DicToBool(info, "iscertright", false))
                {
                    Debug.Log("签名校验正确！");
                    OnShowSlider("玩家数据加载成功", 1);
                    // For a new player, the local save file is deleted and the game data is
                    // initialised empty. The basic player record is then built from GameInfo.
                    if (isNewPlayer)//新玩家
                    {
                        // 创建新档
                        OnShowSlider("。", 0);
                        UserFileData.GetInstance().DeleteFile();

                        DataMgr.InitAndSetAllGameData("");
                        DataMgr.localSaveStruct.PlayerBasicDataAsset = 
                            new PlayerBasic(GameInfo.GetTel(), GameInfo.GetDeviceID(), GameInfo.GetPlayerID(), GameInfo.GetVersion(), GameInfo.GetUUID());
                        ResourceCheck("新用户进入资源监测界面");
                    }
                    else
                    {
                        // Flagged data ends the coroutine with yield break after showing the quit
                        // box. No save is loaded.
                        if (!isPlayerDataNormal)
                        {
                            MessageBox.Show("提示！", "请不要尝试进行作弊！", "退出", "退出").
                                onComplete += (id) =>
                                {
                                    switch (id)
                                    {
                                        case MessageBox.EventId.OK:
                                            Application.Quit();
                                            break;
                                        default:
                                            Application.Quit();
                                            break;
                                    }
                                };
                            yield break;
                        }

                        // When isuselocaldata is true, the server copy is fetched and compared in
                        // GetNetPlayerInfo. Otherwise it goes straight to ResourceCheck.
                        if (isUseLocalData)
                        {
                            Debug.Log("老用户访问服务器数据 发playerID");
                            GetPlayerInfo();
                        }
                        else
                        {
                            ResourceCheck("老用户不访问服务器流程！");
                        }                   
                    }
                }
                else
                {
                    OnShowSlider("包体错误。", 0);
                    MessageBox.Show("提示！", "签名校验失败，请支持正版游戏！", "退出", "退出").onComplete += id =>
                    {
                        switch (id)
                        {
                            case MessageBox.EventId.OK:
                                Application.Quit();
                                break;
                            default:
                                Application.Quit();
                                break;
                        }
                    };
                }
            }
        }
    }

    string GetSelectPlayerInfoStr()
    {
        Dictionary<string, string> paramcer = new Dictionary<string, string>();

        paramcer.Add("versionId", GameInfo.GetVersion());
        paramcer.Add("deviceId", GameInfo.GetDeviceID());
        paramcer.Add("telId", GameInfo.GetTel());
        paramcer.Add("platformId", GameInfo.GetPlantformID());
        paramcer.Add("gameId", GameInfo.GetGameID());
        paramcer.Add("channelId", GameInfo.GetChannelID());
        paramcer.Add("certStr", GetSignCode(true));

        Dictionary<string, Dictionary<string, string>> send = new Dictionary<string, Dictionary<string, string>>();
        send.Add("PlayerCheck", paramcer);
        var sendJson = Json.Serialize(send);
        Debug.Log("==============>发送人物检测信息" + sendJson);
        return sendJson;
    }

    void GetPlayerInfo() {
        Debug.Log("开始从后端获取人物信息");
        StartCoroutine(GetNetPlayerInfo());
    }

    /// <summary>
    /// Posts the playerId to recievePlayerDataURL and decides whether the server save replaces the
    /// local one.
    /// </summary>
    private IEnumerator GetNetPlayerInfo()
    {
        using (var request = new UnityWebRequest(GameInfo.recievePlayerDataURL, UnityWebRequest.kHttpVerbPOST))
        {
            byte[] bodyRaw = System.Text.Encoding.Default.GetBytes(GetGetPlayerInfoStr());
            request.uploadHandler = (UploadHandler)new UploadHandlerRaw(bodyRaw);
            request.SetRequestHeader("Content-Type", "application/json");
            request.downloadHandler = (DownloadHandler)new DownloadHandlerBuffer();

            request.timeout = 5;
            yield return request.SendWebRequest();
            if (request.isHttpError || request.isNetworkError)
            {
                MessageBox.Show("提示！", "找不到网络，获取服务器人物数据信息失败,请确保手机已经联网", "重试", "退出").onComplete += id =>
                {
                    switch (id)
                    {
                        case MessageBox.EventId.OK:
                            GetPlayerInfo();
                            break;
                        default:
                            Application.Quit();
                            break;
                    }
                };
            }
            else
            {

                string str = request.downloadHandler.text.ToString();
                Debug.Log("人物信息:" + str);
                IDictionary info = Json.Deserialize(str) as IDictionary;
                // The reply holds infoCfg, with flags and a save time, and info, the save itself.
                // info is re-serialised to JSON for InitAndSetAllGameData.
                IDictionary infoCfg = HCUtils.DicToDic(info, "infoCfg");

                bool isUseNetData = HCUtils.DicToBool(infoCfg, "isUseNetData", false);

                long saveTime = HCUtils.DicToLong(infoCfg, "saveTime", 0);

                string playerData = Json.Serialize(HCUtils.DicToDic(info, "info"));
                Debug.Log("后端人物数据：" + playerData);

                // isUseNetData forces the server save, and so does a new phone. Otherwise the
                // local save is kept only if it is strictly newer. A local time of 200 against a
                // server time of 150 keeps local, while equal times load the server save.
                if (isUseNetData)
                {
                    DataMgr.InitAndSetAllGameData(playerData);
                    ResourceCheck("强行后端数据老用户进入资源监测界面");
                }
                else
                {
                    long localDataSaveTime = DataMgr.localSaveStruct.PlayerBasicDataAsset.Time;
                    Debug.Log("服务器时间：" + saveTime);
                    Debug.Log("本地时间：" + localDataSaveTime);

                    if (MonoSingleton<DataManager>.Instance.isNewPhone) 
                    {
                        Debug.Log("老用户新手机读取服务器数据！");
                        DataMgr.InitAndSetAllGameData(playerData);
                        Debug.Log(DataMgr.GetAllDataJson());
                    }
                    else
                    {
                        if (localDataSaveTime > saveTime)
                        {
                            Debug.Log("使用本地数据!");
                        }
                        else
                        {
                            Debug.Log("使用服务器数据");
                            DataMgr.InitAndSetAllGameData(playerData);
                        }
                    }
                  ResourceCheck("老用户进入资源监测界面");
                }
            }
        }
    }

    /// <summary>
    /// Unlike the other requests, this body is a flat {"playerId": ...} with no wrapping key.
    /// </summary>
    string GetGetPlayerInfoStr()
    {
        Dictionary<string, string> paramcer = new Dictionary<string, string>();

        paramcer.Add("playerId", GameInfo.GetPlayerID());
        var sendJson = Json.Serialize(paramcer);
        Debug.Log("==============>发送人物基本信息获取数据" + sendJson);
        return sendJson;
    }

    /// <summary>
    /// The info text is only logged. Every path that lets the player in ends here and hands
    /// downLoadUrl to onResourcemonitoring.
    /// </summary>
    void ResourceCheck(string info  = "") {
        if (!string.IsNullOrEmpty(info))
        {
            Debug.Log(info);
        }
        onResourcemonitoring?.Invoke(GameInfo.downLoadUrl); 
    }

    #endregion

    #region 单机模式  
    /// <summary>
    /// Loads the local save with an empty argument. Self-counting is set from the remote config's
    /// pointUrl, since the address server is never asked in this flow.
    /// </summary>
    void SingleFlow()
    {
        OnShowSlider("单机启动中。", 1);
        Debug.Log("开始单机模式！");
        DataMgr.LoadSaveStruct(string.Empty);
        if (string.IsNullOrEmpty(GameInfo.pointURL))
        {
            MonoSingleton<StatisticsMgr>.Instance.isOpenSelfCount = false;
        }
        else
        {
            MonoSingleton<StatisticsMgr>.Instance.isOpenSelfCount = true;
            MonoSingleton<StatisticsMgr>.Instance.URL = GameInfo.pointURL;
        }
        if (isSetTime)
        {
            OnShowSlider("校验时间中。", 0);
            CheckTime();
        }
        else
        {
            ResourceCheck("单机进入资源校验模式");
        }
    }

    void CheckTime()
    {
        StartCoroutine(GetNetTime());
    }

    IEnumerator GetNetTime()
    {
        WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
        yield return www;
        // An empty or whitespace-only reply counts as no network. Retry runs CheckTime again.
        if (www.text == "" || www.text.Trim() == "")
        {
            OnShowSlider("网络故障。", 0);
            MessageBox.Show("提示！", "找不到网络，校验时间失败！请确保手机已经联网", "重试", "退出").onComplete += id =>
            {
                switch (id)
                {
                    case MessageBox.EventId.OK:
                        CheckTime();
                        break;
                    default:
                        Application.Quit();
                        break;
                }
            };
        }
        else
        {
            try
            {
                // Parses 10 characters from index 2 as a long to seed HallTimeService. A short or
                // non-numeric reply throws, which the catch block only logs.
                string timue = www.text.Substring(2, 10);
                HCUtils.DLog(www.text);
                Singleton<HallTimeService>.Instance.SetStartTime(long.Parse(timue));
                Debug.Log("设置网络时间成功" + Singleton<HallTimeService>.Instance.GetCurDataTime());
                OnShowSlider("时间校验成功。", 1);
            }
            catch
            {
                Debug.Log("设置网络时间失败");
            }
            // Reached whether or not the time parse succeeded, so the flow continues in both
            // cases.
            ResourceCheck("单机设置时间后进入资源监测界面!");
        }
    }
    #endregion
}
