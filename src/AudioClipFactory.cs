/*
 * Caches Addressables audio-clip load handles by resource path so that repeated requests reuse one
 * handle instead of loading again. GetSingleResources returns a valid cached handle or starts a
 * load through LoadAssetService and stores it. ClearAudioAsset releases every cached handle and
 * empties the cache, so later requests load afresh.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AudioClipFactory
{


    protected string loadPath;

    AsyncOperationHandle<AudioClip> _audioClip;

    AudioSourceManager _audioSourceManager;

    AudioSourceManager _manager;

    public void ClearAudioAsset()
    {

        // Each handle is released once here, and the cache is then cleared so that no released
        // handle is handed out again.
        foreach (KeyValuePair<string, AsyncOperationHandle<AudioClip>> kp in audioClipDic)
        {
            Addressables.Release(kp.Value);
        }
        audioClipDic.Clear();

    }


    /// <summary>
    /// 音乐队列
    /// </summary>
    protected Dictionary<string, AsyncOperationHandle<AudioClip>> audioClipDic = new Dictionary<string, AsyncOperationHandle<AudioClip>>();


    public AudioClipFactory(AudioSourceManager _manager)
    {
        this._audioSourceManager = _manager;
        loadPath = "Assets/GameAssets/AudioClipAssets/";


    }




    public AsyncOperationHandle<AudioClip> GetSingleResources(string resourcePath)
    {
        try
        {
            string key = resourcePath;
            AsyncOperationHandle<AudioClip> r;
            // An entry whose handle is no longer valid is reloaded, and the new handle replaces
            // it in the cache.
            if (audioClipDic.TryGetValue(key, out _audioClip) && _audioClip.IsValid())
                r = _audioClip;
            else
            {
                r = LoadAssetService.LoadAudioClip(resourcePath);
                audioClipDic[key] = r;
            }

            return r;
        }
        catch
        {
            // A default handle is not valid, so the manager's play methods see IsValid() as false
            // and return without playing.
            return new AsyncOperationHandle<AudioClip>();
        }
    }
}
