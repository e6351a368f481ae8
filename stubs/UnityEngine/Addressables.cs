// Stand-in for the Addressables package (UnityEngine.AddressableAssets, ResourceLocators) and the
// ResourceManager types it hands out (AsyncOperations handles and status, ResourceProviders'
// SceneInstance). Catalogs never change, and an asset is loaded by key through the stand-in's
// asset loader (data assets from Data/<key>.json, blank placeholders for prefabs, sprites and
// clips). The content server is the folder that GAME_CONTENT_PATH names (none: nothing remote),
// one sub-folder or file per key; what of it is not yet in the local cache (UnityCache under
// Application.persistentDataPath) is the key's download size, and a download copies it in over
// several frames. Operations finish on a later frame than the one that started them, and fire
// Completed then.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        private static readonly Dictionary<(string, Type), ResourceOp> loaded = new Dictionary<(string, Type), ResourceOp>();
        private static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>();

        public static AsyncOperationHandle<IResourceLocator> InitializeAsync()
        {
            return ResourceOp.Start<IResourceLocator>(() => LocalCatalog.Instance, true);
        }

        /// <summary>The local catalog is the only one and never changes: the list is empty.</summary>
        public static AsyncOperationHandle<List<string>> CheckForCatalogUpdates(bool autoReleaseHandle = true)
        {
            return ResourceOp.Start(() => new List<string>(), autoReleaseHandle);
        }

        public static AsyncOperationHandle<List<IResourceLocator>> UpdateCatalogs(IEnumerable<string> catalogs = null, bool autoReleaseHandle = true)
        {
            return ResourceOp.Start(() => new List<IResourceLocator> { LocalCatalog.Instance }, autoReleaseHandle);
        }

        /// <summary>The stand-in's own switch: while set, size queries and downloads fail as with no network (a test sets it; EngineLoop.Reset clears it).</summary>
        public static bool Offline;

        static Addressables() { EngineLoop.OnReset += () => Offline = false; }

        /// <summary>The bytes of the key's remote files not yet in the cache (the query fails while Offline).</summary>
        public static AsyncOperationHandle<long> GetDownloadSizeAsync(object key)
        {
            return ResourceOp.Start(() => Offline ? throw new System.Net.Http.HttpRequestException("offline") : Missing(key).Sum(f => f.size), false);
        }

        /// <summary>
        /// Copies the key's missing remote files into the cache, a tenth of their bytes a frame (a
        /// file lands once all its bytes are in), GetDownloadStatus following. Fails while Offline.
        /// </summary>
        public static AsyncOperationHandle DownloadDependenciesAsync(object key, bool autoReleaseHandle = false)
        {
            var files = Missing(key);
            var handle = ResourceOp.Start<object>(() => Offline ? throw new System.Net.Http.HttpRequestException("offline") : null, autoReleaseHandle);
            var op = handle.op;
            op.totalBytes = files.Sum(f => f.size);
            long landed = 0;
            int next = 0;
            op.ready = () =>
            {
                if (Offline) return true;
                op.downloadedBytes = Math.Min(op.totalBytes, op.downloadedBytes + (op.totalBytes + 9) / 10);
                for (; next < files.Count && landed + files[next].size <= op.downloadedBytes; landed += files[next++].size)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(files[next].local));
                    File.Copy(files[next].remote, files[next].local, true);
                }
                return next == files.Count;
            };
            return handle;
        }

        /// <summary>The key's remote files (its file, or the files under its folder) whose copy in the cache is missing or of another size.</summary>
        private static List<(string remote, string local, long size)> Missing(object key)
        {
            var root = Environment.GetEnvironmentVariable("GAME_CONTENT_PATH");
            var name = key?.ToString() ?? "";
            var files = new List<(string, string, long)>();
            if (string.IsNullOrEmpty(root) || name.Length == 0) return files;
            var path = Path.Combine(root, name);
            var remote = File.Exists(path) ? new[] { path }
                : Directory.Exists(path) ? Directory.GetFiles(path, "*", SearchOption.AllDirectories) : new string[0];
            foreach (var f in remote)
            {
                var local = Path.Combine(Application.persistentDataPath, "UnityCache", Path.GetRelativePath(root, f));
                long size = new FileInfo(f).Length;
                if (!File.Exists(local) || new FileInfo(local).Length != size) files.Add((f, local, size));
            }
            return files;
        }

        /// <summary>
        /// Loads the asset with this key. While a handle to it is held, loading the same key again
        /// gives the same asset. A data asset (ScriptableObject) with no data file fails.
        /// </summary>
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            var name = key?.ToString() ?? "";
            // A held asset is shared, unless the stand-in has been reset since (EngineLoop.Reset).
            ResourceOp.Observe();
            if (loaded.TryGetValue((name, typeof(TObject)), out var op) && !op.Stale && !(op.result is Object o && !o))
            {
                op.refCount++;
                return new AsyncOperationHandle<TObject>(op, op.version);
            }
            var handle = ResourceOp.Start(() => (TObject)(object)LoadAsset(name, typeof(TObject)), false);
            var started = handle.op;
            started.onDestroy = () =>
            {
                if (loaded.TryGetValue((name, typeof(TObject)), out var current) && current == started) loaded.Remove((name, typeof(TObject)));
            };
            loaded[(name, typeof(TObject))] = started;
            return handle;
        }

        private static Object LoadAsset(string key, Type type)
        {
            var asset = Assets.Load(key, ScriptType(key, type));
            if (asset == null)
                throw new InvalidOperationException("InvalidKeyException: No asset found for Key=" + key + ", Type=" + type.FullName);
            return asset;
        }

        /// <summary>
        /// A data asset's file may name its class in "m_Script" (as Unity's asset files point at
        /// their script), so asking for a base type such as ScriptableObject gives the real class.
        /// </summary>
        private static Type ScriptType(string key, Type type)
        {
            if (!typeof(ScriptableObject).IsAssignableFrom(type)) return type;
            var file = Assets.DataFile(key);
            if (file == null) return type;
            string script;
            try { script = (string)(JObject.Parse(File.ReadAllText(file))["m_Script"] as JValue); }
            catch (Exception) { return type; }
            if (string.IsNullOrEmpty(script)) return type;
            if (!scripts.TryGetValue(script, out var found))
                scripts[script] = found = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .FirstOrDefault(t => (t.FullName == script || t.Name == script) && typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract);
            return found != null && type.IsAssignableFrom(found) ? found : type;
        }

        /// <summary>
        /// Loads the scene through SceneManager. With activateOnLoad false the handle completes with
        /// the scene held back, and SceneInstance.ActivateAsync lets it in.
        /// </summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
        {
            var sceneOp = SceneManager.LoadSceneAsync(key?.ToString() ?? "", loadMode);
            if (!activateOnLoad) sceneOp.allowSceneActivation = false;
            var handle = ResourceOp.Start(() => new SceneInstance(sceneOp), false);
            if (activateOnLoad) handle.op.ready = () => sceneOp.isDone;
            return handle;
        }

        /// <summary>Gives back a handle; at the last release the operation ends and every handle to it becomes invalid.</summary>
        public static void Release(AsyncOperationHandle handle) { handle.Release(); }
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) { ((AsyncOperationHandle)handle).Release(); }
    }

    /// <summary>A reference to an addressable asset, set in the inspector.</summary>
    [Serializable]
    public class AssetReference
    {
        public AssetReference() { }
    }

    internal sealed class LocalCatalog : IResourceLocator
    {
        internal static readonly LocalCatalog Instance = new LocalCatalog();
    }
}

namespace UnityEngine.AddressableAssets.ResourceLocators
{
    public interface IResourceLocator { }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public struct DownloadStatus
    {
        internal long TotalBytes;
        public long DownloadedBytes;
        internal bool IsDone;
        public float Percent { get { return TotalBytes > 0 ? (float)DownloadedBytes / TotalBytes : (IsDone ? 1f : 0f); } }
    }

    /// <summary>
    /// The operation behind handles: finishes at the player loop's update on a later frame than
    /// the one that started it (and, for a scene, once the scene is in), then calls its Completed
    /// callbacks in the order they were added. A callback added after it finished runs at the next
    /// update. Handles are valid while the operation's reference count is above 0.
    /// </summary>
    internal sealed class ResourceOp
    {
        private static readonly List<ResourceOp> running = new List<ResourceOp>();
        private static readonly List<ResourceOp> deferred = new List<ResourceOp>();
        private static bool hooked;
        // EngineLoop.Reset drops pending loads: it turns the clock back, and what was started
        // before that belongs to the old run and never finishes.
        private static int epoch;
        private static float lastTime;
        private int startEpoch;

        internal static void Observe()
        {
            if (Time.unscaledTime < lastTime) epoch++;
            lastTime = Time.unscaledTime;
        }

        internal bool Stale { get { return startEpoch != epoch; } }

        internal int version;
        internal int refCount = 1;
        internal AsyncOperationStatus status;
        internal object result;
        internal Exception error;
        internal Func<bool> ready;
        internal Action onDestroy;
        private Func<object> work;
        private bool autoRelease;
        private int startFrame;
        private readonly List<(Delegate key, Action call)> callbacks = new List<(Delegate, Action)>();

        internal bool IsDone { get { return status != AsyncOperationStatus.None; } }

        internal static AsyncOperationHandle<T> Start<T>(Func<T> work, bool autoRelease)
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.OnUpdate += Update;
            }
            Observe();
            var op = new ResourceOp { work = () => work(), autoRelease = autoRelease, startFrame = Time.frameCount, startEpoch = epoch };
            running.Add(op);
            return new AsyncOperationHandle<T>(op, op.version);
        }

        private static void Update()
        {
            Observe();
            running.RemoveAll(op => op.Stale);
            deferred.RemoveAll(op => op.Stale);
            foreach (var op in running.ToArray())
            {
                if (op.startFrame == Time.frameCount || (op.ready != null && !op.ready())) continue;
                running.Remove(op);
                op.Finish();
            }
            var waiting = deferred.ToArray();
            deferred.Clear();
            foreach (var op in waiting) op.InvokeCallbacks();
        }

        private void Finish()
        {
            try
            {
                result = work();
                status = AsyncOperationStatus.Succeeded;
            }
            catch (Exception e)
            {
                error = e;
                result = null;
                status = AsyncOperationStatus.Failed;
                Debug.LogError(e.Message);
            }
            InvokeCallbacks();
            if (autoRelease && refCount > 0) Release();
        }

        private void InvokeCallbacks()
        {
            var calls = callbacks.ToArray();
            callbacks.Clear();
            foreach (var c in calls)
            {
                try { c.call(); }
                catch (Exception e) { EngineLoop.Report(e); }
            }
        }

        internal void AddCompleted(Delegate key, Action call)
        {
            callbacks.Add((key, call));
            if (IsDone && !deferred.Contains(this)) deferred.Add(this);
        }

        internal void RemoveCompleted(Delegate key)
        {
            int i = callbacks.FindIndex(c => Equals(c.key, key));
            if (i >= 0) callbacks.RemoveAt(i);
        }

        internal void Release()
        {
            if (--refCount > 0) return;
            running.Remove(this);
            deferred.Remove(this);
            callbacks.Clear();
            version++;
            result = null;
            error = null;
            status = AsyncOperationStatus.None;
            onDestroy?.Invoke();
        }

        internal long totalBytes, downloadedBytes;
        internal DownloadStatus DownloadStatus { get { return new DownloadStatus { TotalBytes = totalBytes, DownloadedBytes = downloadedBytes, IsDone = IsDone }; } }
    }

    public struct AsyncOperationHandle : IEnumerator
    {
        internal readonly ResourceOp op;
        private readonly int version;

        internal AsyncOperationHandle(ResourceOp op, int version)
        {
            this.op = op;
            this.version = version;
        }

        internal ResourceOp Op
        {
            get
            {
                if (!IsValid()) throw new Exception("Attempting to use an invalid operation handle");
                return op;
            }
        }

        public bool IsValid() { return op != null && op.version == version; }
        /// <summary>True once finished, and for an invalid handle.</summary>
        public bool IsDone { get { return !IsValid() || op.IsDone; } }
        public AsyncOperationStatus Status { get { return Op.status; } }
        public object Result { get { return Op.result; } }
        public DownloadStatus GetDownloadStatus() { return Op.DownloadStatus; }

        public event Action<AsyncOperationHandle> Completed
        {
            add
            {
                var o = Op;
                o.AddCompleted(value, () => value(new AsyncOperationHandle(o, o.version)));
            }
            remove { Op.RemoveCompleted(value); }
        }

        internal void Release() { Op.Release(); }

        object IEnumerator.Current { get { return Result; } }
        bool IEnumerator.MoveNext() { return !IsDone; }
        void IEnumerator.Reset() { }
    }

    /// <summary>The typed handle: the untyped one with a typed Result.</summary>
    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        private readonly AsyncOperationHandle handle;
        internal ResourceOp op { get { return handle.op; } }

        internal AsyncOperationHandle(ResourceOp op, int version) { handle = new AsyncOperationHandle(op, version); }

        public bool IsValid() { return handle.IsValid(); }
        /// <summary>True once finished, and for an invalid handle.</summary>
        public bool IsDone { get { return handle.IsDone; } }
        public AsyncOperationStatus Status { get { return handle.Status; } }
        public TObject Result { get { return handle.Result is TObject t ? t : default(TObject); } }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                var self = this;
                handle.Op.AddCompleted(value, () => value(self));
            }
            remove { handle.Op.RemoveCompleted(value); }
        }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> typed) { return typed.handle; }

        object IEnumerator.Current { get { return Result; } }
        bool IEnumerator.MoveNext() { return !IsDone; }
        void IEnumerator.Reset() { }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    /// <summary>A scene loaded through Addressables; ActivateAsync lets a held-back scene in.</summary>
    public struct SceneInstance
    {
        private readonly AsyncOperation operation;
        internal SceneInstance(AsyncOperation operation) { this.operation = operation; }

        public AsyncOperation ActivateAsync()
        {
            operation.allowSceneActivation = true;
            return operation;
        }
    }
}
