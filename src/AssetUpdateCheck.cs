/*
 * Runs the startup content update with Addressables and then enters the game. When GameInfoCheck
 * raises its resource-monitoring event, AssetUpdateCheck starts listening to network changes,
 * initializes Addressables, updates any changed catalogs and measures the download size of the
 * Local label. If that size is nonzero, it asks the user through a message box, downloads the
 * content and reports progress. AssetUpdater forwards each message and progress value to its
 * IUpdater listener, then loads the DataConfig asset and switches scene. The _isUpdating flag
 * keeps these steps from running twice at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AddressableAssets;
using UnityEngine.AddressableAssets.ResourceLocators;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Events;

public class AssetUpdateCheck : MonoBehaviour, INetworkMonitorListener
{
    /// <summary>
    /// 网络监听
    /// </summary>
    private NetworkMonitor _monitor;
    /// <summary>
    /// 更新器
    /// </summary>
    public AssetUpdater _Updater { get; private set; }
    /// <summary>
    /// 远程地址
    /// </summary>
    public static string remoteUrl;

    /// <summary>
    /// 游戏信息监测
    /// </summary>
    private GameInfoCheck infoCheck { get; set; }

    [Header("指定远程地址")]
    public string _url;

    /// <summary>
    /// Set when a check starts and cleared only when the size query or the download fails, so after
    /// a successful run later calls to CheckAssetUptate do nothing.
    /// </summary>
    public bool _isUpdating { get; private set; }

    /// <summary>
    /// Reachability events are ignored until StartAssetCheck sets this, so network changes before
    /// the resource check begins start nothing.
    /// </summary>
    private bool _isCanNetReachablity { get; set; }

    private void Awake()
    {
        //只检测在线内容   需要调取UI  则再判断   不走该系统
        _isCanNetReachablity = false;
        // Awake throws if this GameObject has no NetworkMonitor, has no child, or the scene holds
        // no GameInfoCheck.
        _monitor = gameObject.GetComponent<NetworkMonitor>();
        _Updater = transform.GetChild(0).GetComponent<AssetUpdater>();
        infoCheck = FindObjectOfType<GameInfoCheck>();
        _monitor.listener = this;
        // GameInfoCheck drives the flow: its resource-monitoring event starts the check, and its
        // slider event goes straight to the updater UI.
        infoCheck.onResourcemonitoring += StartAssetCheck;
        infoCheck.OnShowSlider += _Updater.ShowSlider;
    }
    public static void SetDownLoadUrl(string _url)
    {
        remoteUrl = _url;
    }
    /// <summary>
    ///检测是否更新
    /// </summary>
    public void CheckAssetUptate()
    {
        if (_isUpdating)
        {
            return;
        }
        _isUpdating = true;
        StartCoroutine(IresourceCheck());
    }
    private IEnumerator IresourceCheck()
    {
        AsyncOperationHandle<IResourceLocator> initHandle = Addressables.InitializeAsync();
        yield return initHandle;

        // Passing false keeps the handle alive after completion so Result can be read, which is
        // why it is released by hand below.
        AsyncOperationHandle<List<string>> handler = Addressables.CheckForCatalogUpdates(false);
        yield return handler;
        List<string> catalogsToUpdate = handler.Result;
        // A null or empty list means no catalog has a newer version, so the update step is
        // skipped.
        if (catalogsToUpdate != null && catalogsToUpdate.Count > 0)
        {
            AsyncOperationHandle<List<IResourceLocator>> updateHandle = Addressables.UpdateCatalogs(catalogsToUpdate, false);
            yield return updateHandle;
        }
        Addressables.Release(handler);
        string _key = "Local";
        // Only assets under the label Local are measured; a size of 0 means all of them are
        // already cached and the game is entered at once.
        AsyncOperationHandle<long> sizehandle = Addressables.GetDownloadSizeAsync(_key);
        // The rest runs in a callback, so this coroutine ends here and the outcome is handled when
        // the size query completes.
        sizehandle.Completed += (handle2) =>
        {
            if (handle2.Status == AsyncOperationStatus.Succeeded)
            {
                if (handle2.Result > 0)
                {
                    Debug.Log("更新资源");
                    _Updater.OnProgress(0);
                    _Updater.OnMessage("发现本地更新，准备确定...");
                    StartCoroutine(UpdateAsset(_key, handle2));
                }
                else
                {
                    _Updater.OnProgress(1);
                    _Updater.OnMessage("准备进入场景！");
                    Debug.Log("没有资源进行更新");
                    _Updater.ShowEnterGameObj(true);
                }
            }
            else
            {
                // Clearing the flag only on failure lets the next reachability change, or a direct
                // call, retry the whole check.
                _isUpdating = false;
            }
        };
    }
    /// <summary>
    /// 下载
    /// </summary>
    /// <param name="_lablekey"></param>
    /// <param name="_sizehandle"></param>
    /// <returns></returns>
    private IEnumerator UpdateAsset(string _lablekey, AsyncOperationHandle<long> _sizehandle)
    {
        string _messageinfo = string.Format("发现内容更新，总计需要下载 {0} 内容", FenvaDexCommon.GetFileSize(_sizehandle.Result));

        var mb = MessageBox.Show("提示", _messageinfo, "下载", "退出");
        // The coroutine waits on the message box before reading isOk; any other answer quits the
        // application.
        yield return mb;
        if (mb.isOk)
        {
            Debug.Log("点击下载");
            // Passing false keeps the handle after completion so IsDone and GetDownloadStatus stay
            // readable in the loop below.
            AsyncOperationHandle _downloadhandle = Addressables.DownloadDependenciesAsync(_lablekey, false);
            _downloadhandle.Completed += (handle) =>
            {
                if (_downloadhandle.Status == AsyncOperationStatus.Succeeded)
                {
                    _Updater.OnProgress(1);
                    _Updater.OnMessage("准备进入场景！");
                    _Updater.ShowEnterGameObj(true);
                }
                else
                {
                    _Updater.OnMessage("下载故障，请重启游戏或者联系技术支持！");
                    _Updater.OnProgress(0);
                    _isUpdating = false;
                }
            };
            // Each frame sends the fraction from 0 to 1 to the slider and a rounded-up percent to
            // the message, so 0.423 shows as 43%; yielding a float just resumes the loop on the
            // next frame.
            while (!_downloadhandle.IsDone)
            {
                Debug.Log(_downloadhandle.GetDownloadStatus().Percent);
                _Updater.OnProgress(_downloadhandle.GetDownloadStatus().Percent);
                _Updater.OnMessage(string.Format("更新资源中{0}%", Mathf.CeilToInt(_downloadhandle.GetDownloadStatus().Percent * 100)));
                yield return _downloadhandle.GetDownloadStatus().Percent;
            }
            
            // The loop has already seen IsDone, so this returns at once; the Completed callback
            // has already handled success or failure.
            yield return _downloadhandle;
           
        }
        else
        {
            Debug.Log("点击退出");
            Quit();
        }
    }
    private void Quit()
    {
        Application.Quit();
    }

    public void OnReachablityChanged(NetworkReachability reachability)
    {
        if (!_isCanNetReachablity)
        {
            return;
        }
        switch (reachability)
        {
            // Losing the network shows a prompt, and any answer other than OK quits the
            // application.
            case NetworkReachability.NotReachable:
                var mb = MessageBox.Show("提示！", "找不到网络，请确保手机已经联网", "确定", "退出");
                mb.onComplete += (id) =>
                {
                    if (id != MessageBox.EventId.OK)
                    {
                        Quit();
                    }

                };
                break;

            default:
                // Every reachable state reruns the check, which returns at once while one is
                // running, and closes open dialogs such as the no-network prompt.
                CheckAssetUptate();
                MessageBox.CloseAll();


                break;

        }


    }

    private void StartAssetCheck(string _url)
    {
        _isCanNetReachablity = true;
        Debug.Log("开始监测资源！" + _url);
        _Updater.HideStartButton();
        _Updater.OnMessage("准备中...");
        _Updater.OnProgress(0);   
        // A null or empty URL leaves the static remoteUrl unchanged.
        if(!string.IsNullOrEmpty(_url))
        {
            SetDownLoadUrl(_url);
        }
        CheckAssetUptate();
    }
}
/// <summary>
/// 客户端UI界面
/// </summary>
public class AssetUpdater : MonoBehaviour, IUpdater
{
    /// <summary>
    /// 开始游戏物体
    /// </summary>
    public GameObject _startButton;
    /// <summary>
    /// 滑动条
    /// </summary>
    public GameObject _slider;
    [SerializeField]
    private string gameScene = "";

    /// <summary>
    /// Every message and progress call is forwarded here; while it is null, the On methods do
    /// nothing.
    /// </summary>
    public IUpdater _listener
    {
        get;
        set;
    }
     
    public void OnStart()
    {
        _listener?.OnStart();
    }

    public void OnMessage(string msg)
    {
        _listener?.OnMessage(msg);
    }

    public void OnProgress(float progress)
    {
        _listener?.OnProgress(progress);
    }

    public void OnVersion(string ver)
    {
        _listener?.OnVersion(ver);
    }
    public void OnClear()
    {
        _listener?.OnClear();
    }

    public void ShowStartButton()
    {
        _startButton.SetActive(true);
        _slider.SetActive(false);
    }
    public void HideStartButton()
    {
        _startButton.SetActive(false);
        _slider.SetActive(true);
    }
    /// <summary>
    /// 进入游戏
    /// </summary>
    public void ShowEnterGameObj(bool _ishsow)
    {
        EnterGame();
    }
    /// <summary>
    /// 显示滑轨
    /// </summary>
    public void ShowSlider(string _slidertitle, float _sliderVlaue)
    {
        OnMessage(_slidertitle);
        OnProgress(_sliderVlaue);
    }
    public void EnterGame()
    {
        MonoSingleton<StatisticsMgr>.Instance.SetEvent( "game_in_end");
        StartCoroutine(EnterGameIE());
    }
    IEnumerator EnterGameIE()
    {
        // The configuration asset is loaded and given to CFGMananger before LoadScene runs; if the
        // load fails, the scene still loads without it.
        AsyncOperationHandle<ScriptableObject> _assetHander = LoadAssetService.LoadCFG("DataConfig");

        _assetHander.Completed += (handle) =>
        {
            if (_assetHander.Status == AsyncOperationStatus.Succeeded)
            {
                MonoSingleton<CFGMananger>.Instance.SetWCFGDataAsset(_assetHander.Result as WCFGDataAsset);
            }
        };
        yield return _assetHander;
        Addressables.Release(_assetHander);
       
        // gameScene comes from the inspector and is empty by default.
        MonoSingleton<SceneTranslation>.Instance.LoadScene(gameScene);
    }
  
}
