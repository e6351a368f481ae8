/*
 * Launch gate run from the start button in the App scene: it builds a version-specific config URL,
 * fetches it, and reads from its debug section whether this platform's build may play, along with
 * statistics settings. A playable build can sync a start time from a remote time service and then
 * hands off to the asset update check. Other outcomes show a message box that either retries or
 * quits, and retries re-enter through CheckVersions or CheckTime.
 */
using MiniJSON;
using QuickEngine.Extensions;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
public class LimitGame : MonoBehaviour
{
    [InspectorAddTileAndStyle("版本号", "")] public string Version = "1.0.0";
    [FenvaDexReadOnly] public string CheckUrl = "";
    [InspectorAddTileAndStyle("是否使用网络时间", "")]
    public bool isUseNetTime = false;
    [Header("资源更新脚本")]
    AssetUpdateCheck assetUpdateCheck;

    #region 登录游戏
    public void Btn_ClickGame()
    {
        assetUpdateCheck._Updater.HideStartButton();
        assetUpdateCheck._Updater.OnMessage("准备中...");
        assetUpdateCheck._Updater.OnProgress(0);
        Scene scene = SceneManager.GetActiveScene();
        if (scene.name != "App")
        {
            return;
        }
        // The config file name is the version plus .json; with Version 1.0.0 the request ends in
        // 1.0.0.json.
        CheckUrl += Version;
        CheckUrl += ".json";
        CheckVersions();
    }
    private void Awake()
    {
        Scene scene = SceneManager.GetActiveScene();
        if (scene.name != "App")
        {
            return;
        }
        assetUpdateCheck = FindObjectOfType<AssetUpdateCheck>();
    }
    // Use this for initialization
    public void Start()
    {

    }

    void CheckVersions()
    {
        // Stopping other coroutines first keeps a retry from running alongside an earlier check.
        StopAllCoroutines();
        StartCoroutine(CheckVersion());
    }

    IEnumerator CheckVersion()
    {
        UnityWebRequest webRequest = UnityWebRequest.Get(CheckUrl);
        // The request gives up after 3 seconds; failures split into HTTP errors, which end in
        // quitting, and network errors, which offer a retry.
        webRequest.timeout = 3;
        yield return webRequest.SendWebRequest();
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            if (webRequest.isHttpError)
            {
                Debug.Log("未获取到服务器版本 不让进入！");
                MessageBox f = MessageBox.Show("提示！", "当前版本和服务器版本不一致，请联系客服解决问题！版本号：" + Version, "确定", "退出");
                f.onComplete += (id) =>
                {
                    // Both buttons quit the application.
                    if (id == MessageBox.EventId.OK)
                    {
                        Application.Quit();
                    }
                    else
                    {
                        Application.Quit();
                    }
                };
            }
            else if (webRequest.isNetworkError)
            {
                Debug.Log("请检查网络连接");
                MessageBox f = MessageBox.Show("提示！", "找不到网络，请确保手机已经联网", "重试", "退出");
                f.onComplete += (id) =>
                {
                    if (id == MessageBox.EventId.OK)
                    {
                        CheckVersions();
                    }
                    else
                    {
                        Application.Quit();
                    }
                };
            }
        }
        else
        {
            // Expected shape: root, then debug, then an android, ios or windows object holding
            // isCanPlay, with debug.point holding isOpenPoint, pointUrl and onceSendCount.
            IDictionary dictionary1 = Json.Deserialize(webRequest.downloadHandler.text) as IDictionary;

            IDictionary dictionary2 = HCUtils.DicToDic(dictionary1, "debug");

            bool isCanPlay = false;
            // Any platform other than Android and iOS reads the windows entry; false is passed as
            // the fallback for each isCanPlay lookup.
            if (HCUtils.IsAndroid)
            {
                IDictionary dictionary4 = HCUtils.DicToDic(dictionary2, "android");
                isCanPlay = HCUtils.DicToBool(dictionary4, "isCanPlay", false);
            }
            else if (HCUtils.IsiOS)
            {
                IDictionary dictionary5 = HCUtils.DicToDic(dictionary2, "ios");
                isCanPlay = HCUtils.DicToBool(dictionary5, "isCanPlay", false);
            }
            else
            {
                IDictionary dictionary6 = HCUtils.DicToDic(dictionary2, "windows");
                isCanPlay = HCUtils.DicToBool(dictionary6, "isCanPlay", false);
            }
            IDictionary dictionary3 = HCUtils.DicToDic(dictionary2, "point");
            bool isOpenPoint = HCUtils.DicToBool(dictionary3, "isOpenPoint", false);
            string pointUrl = HCUtils.DicToString(dictionary3, "pointUrl", "");
            // 5 is passed as the fallback batch size, and the statistics URL is replaced only when
            // a non-empty pointUrl is given.
            int onceSendCount = HCUtils.DicToInt(dictionary3, "onceSendCount", 5);
            StatisticsMgr.Instance.onceSendPointCount = onceSendCount;
            StatisticsMgr.Instance.isOpenSelfCount = isOpenPoint;
            if (!string.IsNullOrEmpty(pointUrl))
                StatisticsMgr.Instance.URL = pointUrl;
            // Only a playable build continues; otherwise both buttons of the expiry message quit.
            if (isCanPlay)
            {
                CheckTime();
            }
            else
            {
                MessageBox f = MessageBox.Show("提示！", "此版本已经过期！请到商店下载最新的版本进行游戏！", "确定", "退出");
                f.onComplete += (id) =>
                {
                    if (id == MessageBox.EventId.OK)
                    {
                        Application.Quit();
                    }
                    else
                    {
                        Application.Quit();
                    }
                };
            }

        }

    }

    void CheckTime()
    {
        // With isUseNetTime off, the time sync is skipped and the asset check starts at once.
        if (isUseNetTime)
            StartCoroutine(GetNetTime());
        else
        {
            assetUpdateCheck.CheckAssetUptate();
            Debug.Log("进入资源监测界面！");
        }
    }
    /// <summary>
    /// 获取网络时间
    /// </summary>
    /// <returns></returns>
    IEnumerator GetNetTime()
    {
        WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
        yield return www;
        // Empty or whitespace-only text is treated as no network and offers a retry through
        // CheckTime.
        if (www.text == "" || www.text.Trim() == "")
        {
            MessageBox f = MessageBox.Show("提示！", "找不到网络，校验时间失败！请确保手机已经联网", "重试", "退出");
            f.onComplete += (id) =>
            {
                if (id == MessageBox.EventId.OK)
                {
                    CheckTime();
                }
                else
                {
                    Application.Quit();
                }
            };
        }
        else
        {
            try
            {
                // Takes ten characters starting at index 2; text shorter than 12 characters or not
                // numeric makes Substring or long.Parse throw, and the catch only logs it.
                string rep_time = www.text.Substring(2, 10);
                HCUtils.DLog(www.text);

                HallTimeService.Instance.SetStartTime(long.Parse(rep_time));
                Debug.Log("设置网络时间成功" + HallTimeService.Instance.GetCurDataTime());
            }
            catch
            {
                Debug.Log("设置网络时间失败");
            }
            // Runs whether or not the time was set, so a parse failure does not block entry.
            assetUpdateCheck.CheckAssetUptate();
            Debug.Log("进入资源监测界面！");
        }

    }
    #endregion
}
