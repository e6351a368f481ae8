/*
 * Switches scenes in two hops. LoadScene stores the target name in PlayerPrefs and opens the
 * loading scene, whose LoadScene component calls Load with its slider. Load may redirect to a
 * guide scene, then loads the target through Addressables without activating it. When loading
 * completes, LoadValue fills the slider, fades _gaosImg in, activates the scene behind that cover
 * and fades the cover out.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// 为外界提供异步加载场景以及显示进度,注意【压缩场景资源，如果实例化的预制体不存在，会报一定的错误】
/// </summary>
public class SceneTranslation : MonoSingleton<SceneTranslation>
{
    public Slider _Slider { get; private set; }

    /// <summary>
    /// 需要主线程去等待场景加载，否则资源会直接在加载场景的Start方法中加载，当你删除旧的场景时，可能遇到新场景的资源被删除的情况；
    /// （将资源下载到本地）
    /// </summary>
    private AsyncOperationHandle<SceneInstance> _loadSceneHandle;  //场景异步加载的句柄

    public Image _gaosImg;

    public void LoadScene(string sceneName)
    {

        try
        {
            PlayerPrefs.SetString("LoadName", sceneName);
            // PlayerPrefs must be written before this call, because the loading scene reads
            // LoadName in its Start.
            SceneManager.LoadScene("loading");
            Singleton<AudioSourceManager>.Instance.StopBg();
        }
        catch
        {
            HCUtils.ELog("加载场景失败");
        }
    }
    private void GetImage()
    {

        if (_gaosImg == null)
        {
        }
    }

    /// <summary>
    /// 露出来
    /// </summary>
    /// <param name="_action"></param>
    public void Show(Action _action = null, float _time = 0.6f, float delayTime = 0.6f)
    {
        // raycastTarget stays true from Show until Hide's fade completes, so the image blocks
        // clicks for the whole transition.
        _gaosImg.raycastTarget = true;
        _gaosImg.DOFade(1, _time).SetDelay(delayTime).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            _action?.Invoke();
        });
    }


    public void Hide(Action _action = null, float time = 0.8f, float delayTime = 0.8f)
    {

        _gaosImg.DOFade(0, time).SetDelay(delayTime).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            _action?.Invoke();
            _gaosImg.raycastTarget = false;
        });
    }


    /// <summary>
    /// 异步加载场景
    /// </summary>
    /// <param name="loadSceneName">加载场景的名字</param>
    public void Load(string loadSceneName, Slider _slider)
    {
        LoadAsyneScene(loadSceneName, _slider);
    }


    private void LoadAsyneScene(string loadSceneName, Slider _slider)
    {
        _Slider = _slider;
        LoadAssetService.ClearHanders();
        if (NewGuideMgr.instance != null)
        {
            // When NewGuideMgr.instance exists, a false guide flag overrides the requested name,
            // NewGuide first, then DH.
            if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterNewScene)
            {
                loadSceneName = "NewGuide";
            }
            else if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst)
            {
                loadSceneName = "DH";
            }
        }

        string key = loadSceneName;
        Addressables.GetDownloadSizeAsync(key).Completed += (AsyncOperationHandle<long> handle) =>
        {
            if (handle.Status == AsyncOperationStatus.Succeeded)
            {
                // Any nonzero download size stops here after logging, so a scene is loaded only
                // when Addressables reports nothing to download.
                if (handle.Result > 0)
                {
                    Debug.Log("<color=#666666>需要下载</color>");
                    return;
                }
                else
                {
                    Debug.Log("<color=#666666>不需要下载</color>");
                    StartCoroutine(LoadSceneForKey(key));
                }

            }
        };
    }

    private IEnumerator LoadSceneForKey(string key)
    {
        //操作权转让给 _loadSceneHandle
        _loadSceneHandle = Addressables.LoadSceneAsync(key, LoadSceneMode.Single, false);
        _loadSceneHandle.Completed += handle =>
        {
            Debug.Log("场景加载成功");
            StartCoroutine(LoadValue(handle));
        };
        yield return _loadSceneHandle;


    }

    private IEnumerator LoadValue(AsyncOperationHandle<SceneInstance> _hander)
    {
        // Timeline: the slider fills over 1.5 s; Show runs at 0.4 s, fades from 1.0 to 1.6 s, then
        // activates the scene; Hide runs at 1.6 s and fades from 2.4 to 3.2 s.
        DOTween.To(() => _Slider.value, (xx) => _Slider.value = xx, 1f, 1.5f).SetEase(Ease.OutCubic);
        yield return new WaitForSeconds(0.4f);
        Show(() => { _hander.Result.ActivateAsync(); });
        yield return new WaitForSeconds(1.2f);
        Hide(null);
    }
}
