/*
 * Keeps the whole local save as one LocalSaveStruct. Awake loads it from UserFileData under the
 * key of its type name, and Save writes it back under that same key. Loading falls back to a fresh
 * default struct when nothing is stored or parsing fails, and the stored timestamp tells whether
 * this is a first launch. Quitting or pausing stamps the current time into the save before writing
 * it, so the next launch sees a nonzero time. The same JSON is what SendPlayerData posts to the
 * URL taken from GameInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class DataManager : MonoSingleton<DataManager>
{
    private GameInfo gameInfo;

    public GameInfo GameInfo
    {
        get
        {
            if (gameInfo== null)
            {
                // Looks up the component on the parent transform, so this object must have a
                // parent or this access throws; the result is cached in the field.
                gameInfo= transform.parent.GetComponent<GameInfo>();
            }
            return gameInfo;
        }
        set
        {
            gameInfo= value;
        }
    }
     public string testAllJsonStr;
     public LocalSaveStruct localSaveStruct;
    #region 设备类型

    [FenvaDexReadOnly]
    public bool isNewPhone;
    #endregion

    protected override void Awake()
    {
        base.Awake();
        try
        {
            // An empty argument means there is no fallback JSON, so with nothing stored the save
            // starts as a fresh default struct.
            LoadSaveStruct(string.Empty);
        }
        catch
        {
            // Any load failure still leaves a usable default save, so the check below and Start
            // can read from it.
            localSaveStruct = new LocalSaveStruct();
            
        }

        // Time is only set on quit or pause, so zero means no save with a recorded time exists
        // yet.
        if (localSaveStruct.PlayerBasicDataAsset.Time==0)
        {
            isNewPhone = true;
        }
    }
    private void Start()
    {
        // Start runs after Awake, so localSaveStruct is already loaded or defaulted here.
        Singleton<AudioSourceManager>.Instance.SetMusicSound(localSaveStruct.HallDataAsset.VolumeSize,localSaveStruct.HallDataAsset.SoundSize);
    }

    public void LoadSaveStruct(string info)
    {
        localSaveStruct = GetLocalData<LocalSaveStruct>( info);
    }

    public string GetAllDataJson()
    {
        return JsonConversion.GetClassToJson(localSaveStruct);
    }

    public string GetDataJson(object obj)
    {
        return JsonConversion.GetClassToJson(obj);
    }

    /// <summary>
    /// Parse errors are not caught here; during Awake they reach the catch there.
    /// </summary>
    public void InitAndSetAllGameData( string jsonStr = "")
    {
        //处理空数据绑定类数据
        if (string.IsNullOrEmpty(jsonStr))
        {
            localSaveStruct = new LocalSaveStruct();
            return;
        }
        Debug.Log("11");
        localSaveStruct= JsonConversion.JsonToClass<LocalSaveStruct>(jsonStr);
        Debug.Log("12");
    }

    public T Test<T>() where T : BaseLocalData, new()
    {
        string key = typeof (T).Name;
        string data = UserFileData.GetInstance().GetStringForKey(key, "");
        try
        {
            // Unlike GetLocalData, empty stored data is not special-cased and goes straight to the
            // parser; any exception yields a default T.
            return JsonConversion.JsonToClass<T>(data);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);

            T temp = new T();
            Debug.Log(string.Format("{0}: ", GetType()) + e);
            return temp;
        }
    }

    protected virtual T GetLocalData<T>(string info) where T : BaseLocalData, new()
    {
        // The key is the type name, e.g. "LocalSaveStruct", which is the same key Save writes
        // under.
        string key = typeof(T).Name;
        string data = UserFileData.GetInstance().GetStringForKey(key, "");

        if (string.IsNullOrEmpty(data))
        {
            T newData= new T();
            // With nothing stored, info is used as the initial JSON. This also sets
            // localSaveStruct directly, and the cast returns null for any T other than
            // LocalSaveStruct.
            InitAndSetAllGameData(info);
            return this.localSaveStruct as T;
        }
        try
        {
            return JsonConversion.JsonToClass<T>(data);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);

            // Corrupt stored JSON is logged and replaced by defaults rather than thrown to the
            // caller.
            T temp = new T();
            Debug.Log(string.Format("{0}: ", GetType()) +e);
            return temp;
        }
    }

    public void Save()
    {
        // The value is staged first, and SaveFile then writes the stored keys to the file.
        UserFileData.GetInstance().SetStringForKey(localSaveStruct.GetType().Name, GetAllDataJson());

        UserFileData.GetInstance().SaveFile();
    }

    public virtual List<string> GetAllKey()
    {
        return UserFileData.GetInstance().GetAllKey();
    }

    /// <summary>
    /// Deletes the file.
    /// </summary>
    public virtual void DeleteAll()
    {
        UserFileData.GetInstance().DeleteFile();
    }
    public void OnApplicationQuit()
    {
        Debug.Log("Quit");
        // Stamping the time before saving is what makes Time nonzero on the next Awake.
        localSaveStruct.PlayerBasicDataAsset.SetTime(Singleton<HallTimeService>.Instance.GetCurTimeStamp());
        Save();
        Debug.Log("<color=#F08080>" + string.Format("{0}: " +"========================>QuiteSave",GetType()) + "</color>");

    }
    private  void OnApplicationPause(bool pause)
    {
        // Only the move to the background saves; returning to the foreground does nothing.
        if (pause==true)
        {
            Debug.Log("Pause");
            localSaveStruct.PlayerBasicDataAsset.SetTime(Singleton<HallTimeService>.Instance.GetCurTimeStamp());
            Save();
            Debug.Log("<color=#F08080>" + string.Format("{0}: " +"========================>PauseSave",GetType())+ pause +"</color>");
        }
    }
    #region 采点数据方法
    public void SendPlayerData()
    {
        StartCoroutine(SendPlayerDataIE());
    }
    
    IEnumerator SendPlayerDataIE()
    {
        // Without a configured URL the coroutine ends before building any request.
        if (string.IsNullOrEmpty(GameInfo.sendPlayerDataURL))
        {
            Debug.Log("无数据发送URL不发送数据！");
            yield break;
        }
        using (UnityWebRequest request = new UnityWebRequest(GameInfo.sendPlayerDataURL, "POST"))
        {
            //通过上传字符串实现Post
            Byte[] postBytes = System.Text.Encoding.Default.GetBytes(GetAllDataJson());
            //上传字符串转化的字节
            request.uploadHandler = new UploadHandlerRaw(postBytes);

            //标明头文件类型
            request.SetRequestHeader("Content-Type", "application/json");
            request.downloadHandler = new DownloadHandlerBuffer();
            // The timeout is in seconds; when it expires the request fails and only the failure is
            // logged.
            request.timeout = 3;//设置超时
            Debug.Log("数据发送！");
            Debug.Log(GetAllDataJson());
            yield return request.SendWebRequest();//发送请求
            // The outcome is only logged; the response body is never read.
            if (request.isHttpError || request.isNetworkError)
            {
                Debug.Log("发送数据————Fail!");
            }
            else
            {
                
                Debug.Log("发送数据————Suc!");
            }
        }

    }
    #endregion

    #region 关卡数据
    public LevelData BaseIDGetLevelData(int levelID)
    {
        return localSaveStruct.LevelDataAsset.GetLevelDataForID(levelID);
    }
    #endregion
}
