// Stand-in for the helpers that ship with the LightGame SDK's Unity demo (namespace lightSDK) and
// that src/FenvaDex/Union/Demo_*Ad.cs use: the Singeton<T> base, the IFunctionDispatcher button
// interface, the MonoSingletonBase<T> component singleton with its ToastManager, and Log.
using UnityEngine;

namespace lightSDK
{
    /// <summary>Plain lazy singleton: the first read of Instance builds T, later reads return it.</summary>
    public class Singeton<T> where T : class, new()
    {
        private static T instance;
        public static T Instance { get { return instance ?? (instance = new T()); } }
        // A new run (EngineLoop.Reset) starts with no instance, as a new process would.
        static Singeton() { EngineLoop.OnReset += () => instance = null; }
    }

    /// <summary>Runs the demo action named by a button id.</summary>
    public interface IFunctionDispatcher
    {
        void FunctionDispatch(string itemNameId);
    }

    /// <summary>Component singleton: Instance is the scene's T, or a new object carrying one that
    /// survives scene loads.</summary>
    public class MonoSingletonBase<T> : MonoBehaviour where T : MonoSingletonBase<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }

    /// <summary>Shows short messages; here it logs them and keeps the last one.</summary>
    public class ToastManager : MonoSingletonBase<ToastManager>
    {
        public string LastToast { get; private set; }

        public void ShowToast(string text)
        {
            LastToast = text;
            Debug.Log("Toast: " + text);
        }
    }

    public static class Log
    {
        public static void D(string message) { Debug.Log(message); }
        public static void E(string message) { Debug.LogError(message); }
    }
}
