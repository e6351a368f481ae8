/*
 * Loads assets from Addressables by address. Prefab handles are queued so that ClearHanders can
 * release all of them together, while config and audio loads hand their handles to the caller to
 * release.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;

public static class LoadAssetService
{
    /// <summary>
    /// Holds only prefab handles from LoadPerfab; it is drained all at once and never dequeued one
    /// by one.
    /// </summary>
    public static Queue<AsyncOperationHandle> _tempHandles = new Queue<AsyncOperationHandle>();
    public static void AddHandle(AsyncOperationHandle<GameObject> _handle)
    {
        _tempHandles.Enqueue(_handle);
    }

    public static void ClearHanders()
    {
        // Audio assets are cleared through AudioSourceManager first, since audio handles are not
        // kept in this queue.
        Singleton<AudioSourceManager>.Instance.ClearAudioAsset();
        foreach (AsyncOperationHandle _handle in _tempHandles)
        {
            // IsValid skips handles that were already released elsewhere, so none is released
            // twice here.
            if (_handle.IsValid())
            {
                Addressables.Release(_handle);
            }
        }
        _tempHandles.Clear();
    }

    public static AsyncOperationHandle<GameObject> LoadPerfab(string _perfabName)
    {
        AsyncOperationHandle<GameObject> _loadPrefabHandler = Addressables.LoadAssetAsync<GameObject>(_perfabName);

        AddHandle(_loadPrefabHandler);

        return _loadPrefabHandler;
    }
    public static AsyncOperationHandle<ScriptableObject> LoadCFG(string _assetName)
    {
        return Addressables.LoadAssetAsync<ScriptableObject>(_assetName);
    }

    public static AsyncOperationHandle<AudioClip> LoadAudioClip(string _clipName)
    {
        return Addressables.LoadAssetAsync<AudioClip>(_clipName);
    }
}
