/*
 * Looks up the Addressables key for the module's city and asks how many bytes are still to
 * download for it. CheckModuleState only picks one of two callbacks from that size.
 * CheckIsNeedUpdate also shows a fill bar and runs a coroutine that downloads the dependencies.
 * The bar's fillAmount is shared state, set by the open, update and close helpers. The button only
 * shows a "downloading" tip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using DG.Tweening;
using UnityEngine.UI;

public class LevleAssetDownLoader : MonoBehaviour
{
    public GameObject _downLoadSliderObj;
    public Image _downLoadSlider;

    public Button _downLoadButton;
    //模块服务
    public LevleModuelService _module;

    void Awake()
    {
        // Clears any listeners already on the button so OnDownLoad is its only handler; the
        // null-conditional skips both calls when no button is assigned.
        _downLoadButton?.onClick.RemoveAllListeners();
        _downLoadButton?.onClick.AddListener(OnDownLoad);
    }


    private void OpenDownLoadSlider()
    {
        _downLoadSliderObj.gameObject.SetActive(true);
        _downLoadSlider.fillAmount = 0;
    }
    private void CloseDownLoadSlider()
    {
        _downLoadSliderObj.gameObject.SetActive(false);
        _downLoadSlider.fillAmount = 1;
    }
    private void UpdateDownLoadslider(float _value)
    {
        // The percent is inverted, so a Percent of 0.25 gives a fillAmount of 0.75, and the bar
        // shrinks as the download advances.
        _downLoadSlider.fillAmount = 1 - _value;
    }
    public void CheckModuleState(System.Action _actionNeed, System.Action _actionNotNeed)
    {
        //资源名称
        string _key = LevelNameDic.LevleNameDictionary[_module._cityID];

        AsyncOperationHandle<long> sizehandle = Addressables.GetDownloadSizeAsync(_key);
        sizehandle.Completed += (hanle) =>
        {
            // If the size query fails, neither callback runs.
            if (sizehandle.Status == AsyncOperationStatus.Succeeded)
            {
                // Result is the byte count not yet cached, so 0 means everything is already local.
                if (sizehandle.Result > 0)     //不为空   需要下载
                {
                    _actionNeed?.Invoke();
                }
                else
                {
                    _actionNotNeed?.Invoke();
                }

            }
        };
    }
    //检查资源   需要进行下载
    /// <param name="_action"></param>
    public void CheckIsNeedUpdate(System.Action _action)
    {
        //资源名称
        string _key = LevelNameDic.LevleNameDictionary[_module._cityID];

        AsyncOperationHandle<long> sizehandle = Addressables.GetDownloadSizeAsync(_key);
        sizehandle.Completed += (hanle) =>
        {
            if (sizehandle.Status == AsyncOperationStatus.Succeeded)
            {
                if (sizehandle.Result > 0)     //不为空   需要下载
                {
                    Debug.Log("需要进行下载");
                    OpenDownLoadSlider();
                    OnHaveUpdate(hanle);
                    // The callback _action is invoked only on the no-download branch; the download
                    // path ends in OnDownLoadSucces instead.
                    StartCoroutine(DownLoadLevleAsset(_key));
                }
                else
                {
                    Debug.Log("不需要进行下载");
                    CloseDownLoadSlider();
                    OnNoUpdate(hanle);
                    _action?.Invoke();
                }
            }
            else
            {
                HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.assetError);
                Debug.Log("......................");
            }
        };
    }

    /// <summary>
    /// 下载资源
    /// </summary>
    /// <param name="_key"></param>
    /// <returns></returns>
    private IEnumerator DownLoadLevleAsset(string _key)
    {
        Addressables.InitializeAsync();
        // Passing false keeps the handle alive after completion, which is why OnDownLoadSucces can
        // still read its status and byte count before releasing it.
        AsyncOperationHandle _downLoadhandel = Addressables.DownloadDependenciesAsync(_key, false);
        //滑条更新
        while (!_downLoadhandel.IsDone)
        {
            UpdateDownLoadslider(_downLoadhandel.GetDownloadStatus().Percent);

            // A float is not a special yield instruction, so Unity simply resumes the loop on the
            // next frame.
            yield return _downLoadhandel.GetDownloadStatus().Percent;
        }

        // The handle is already done here; subscribing to a completed handle still delivers the
        // Completed callback.
        _downLoadhandel.Completed += OnDownLoadSucces;
        yield return _downLoadhandel;
    }
    /// <summary>
    /// 下载成功 回调
    /// </summary>
    /// <param name="_operation"></param>
    private void OnDownLoadSucces(AsyncOperationHandle _operation)
    {
        Debug.Log(_operation.Status);
        if (_operation.Status == AsyncOperationStatus.Succeeded)  //下载成功
        {
            CloseDownLoadSlider();
            // DownloadedBytes is read before Release, because the handle cannot be used
            // afterwards.
            Debug.Log("下载成功" + FenvaDexCommon.GetFileSize(_operation.GetDownloadStatus().DownloadedBytes));
            Addressables.Release(_operation);

        }
        else
        {
            Debug.Log("故障");
            // On failure, the error tip is shown and the bar is hidden.
            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.downLoadNetError);
            CloseDownLoadSlider();
        }
    }
    /// <summary>
    /// 下载失败  回调
    /// </summary>
    /// <param name="_operation"></param>
    private void OnDownLoadFaliure(AsyncOperationHandle _operation)
    {
        Debug.Log("下载失败");
        Addressables.Release(_operation);
    }

    private void OnHaveUpdate(AsyncOperationHandle _operation)
    {
        Debug.Log("需要下载" + FenvaDexCommon.GetFileSize((long)_operation.Result));
    }
    private void OnNoUpdate(AsyncOperationHandle _operation)
    {
        Debug.Log("不需要下载");
    }

    //点击下载回调
    private void OnDownLoad()
    {
        // Clicking only shows the downloading tip.
        HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.downLoading);
    }

}
