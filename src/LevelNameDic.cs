/*
 * Maps scene names to numeric level IDs and runs the Loading scene's screen. LoadScene reads the
 * target scene name that SceneTranslation.LoadScene stored in PlayerPrefs under "LoadName" and
 * passes it, with the progress slider, to SceneTranslation.Load. While that runs, it shows random
 * tip strings with DOTween. Awake saves the player's data with a fresh timestamp before any of
 * this starts.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LevelNameDic
{
    /// <summary>
    /// Keys are level IDs and values are the scene names that GetNowCityID compares; a name must
    /// match the active scene's name exactly, case included, for a lookup to succeed.
    /// </summary>
    public static Dictionary<int, string> LevleNameDictionary = new Dictionary<int, string>()
    {
        {-10,"Cheat"},
        {-4,"NewGuide"},
        {-3,"RewardGame"},
        {-2,"Loading" },
        {-1,"HallRoom"},
        {0,"DH" },
        {1,"SY" },
        {2,"NMG" },
        {3,"BELVEVO" },
        {4,"YCL" },
        {5,"FHGZ" },
        {6,"HRB" },
        {7,"TT" },
        {8,"EMS" },
        {9,"BJ" },
        {10,"LJS" },
        {11,"HGSPB" },
        {12,"HYS" },
        { 13,"SZ" },
        { 14,"TW" },
        { 15,"SH" },
        { 16, "NX" },
        { 17,"LS"},
    };

    /// <summary>
    /// 根据名字获取ID
    /// </summary>
    /// <param name="deafultID">当在非城市场景时返回此ID</param>
    /// <returns></returns>
    public static int GetNowCityID(int deafultID)
    {
        // -1 marks not found; since HallRoom is also keyed -1, the hall scene returns deafultID
        // just as an unknown scene does.
        int _index = -1;
        string _name = SceneManager.GetActiveScene().name;
        foreach (int i in LevleNameDictionary.Keys)
        {
            if (string.Equals(_name, LevleNameDictionary[i]))
            {
                _index = i; break;
            }
        }
        if (_index == -1)
        {
            Debug.LogError("未找到关卡Level信息，请在LevelNameDic中配置！");
            return deafultID;
        }
        return _index;
    }

    /// <summary>
    /// 根据名字获取ID
    /// </summary>
    /// <param name="sceneName">指定场景的名字</param>
    /// <returns></returns>
    public static int GetNowCityID(string sceneName)
    {
        // Here -100 marks not found, and an unknown name yields 0, the same ID as DH.
        int _index = -100;
        foreach (int i in LevleNameDictionary.Keys)
        {
            if (string.Equals(sceneName, LevleNameDictionary[i]))
            {
                _index = i; break;
            }
        }
        if (_index == -100)
        {
            return 0;
        }
        return _index;
    }
    
}

public class AdvType
{
    public const string ad = "";
}


/// <summary>
/// 加载进度条，作用于Loading场景下
/// </summary>
public class LoadScene : MonoBehaviour
{
    public Slider _Slider;
    private HallDataAsset _hallData;

    public Text tipsTex;
    public string[] tipStrs;
    public string loadSceneName = "";
    private float loadValue;
    private float value;
    private bool isStartLoad;
    /// <summary>
    /// 动画最短执行时间
    /// </summary>
    public float duration = 3.0f;
    private Tween tipTween;
    private int nowTipIndex = -1;
    private int temIndex;
    private Tween txtTween;

    private void Awake()
    {
        StopAllCoroutines();
        Debug.Log("LoadSceme");
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerBasicDataAsset.SetTime(Singleton<HallTimeService>.Instance.GetCurTimeStamp());
        MonoSingleton<DataManager>.Instance.SendPlayerData();//此处请求存储修改过的的数据
    }
    void Start()
    {
        _hallData = _hallData ?? MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;

        _Slider.value = 0;
        loadValue = -1;
        //场景名字的获取，或者不用编辑器加载时切换场景，
        loadSceneName = PlayerPrefs.GetString("LoadName").Trim();
        if (!loadSceneName.Equals(""))
        {
            Debug.Log(loadSceneName);
            MonoSingleton<SceneTranslation>.Instance.Load(loadSceneName, _Slider);
        }
        StarTip();

        InitAd();
        // A failure here is only logged, so it cannot stop the load started above.
        try
        {
            Singleton<AudioSourceManager>.Instance.SetMusicSound(MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset.VolumeSize,
               MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset.SoundSize);
        }catch
        {
            Debug.LogError("修改音效失败！");
        }
    }
    private void InitAd()
    {
        if (!MonoSingleton<ADMgr>.Instance.JudgeIsAdReady())
        {
            MonoSingleton<ADMgr>.Instance.LoadReward();
        }
    }
    public void StarTip()
    {
        if (tipStrs.Length == 0)
        {
            return;
        }
        ChangeTips();
        tipTween.Kill();
        int x = 0;
        // The getter resets x to 0 at the start of each loop, so x reaches 10 once every duration
        // seconds and the tip changes then; SetLoops(-1) repeats until OnDestroy kills the tween.
        tipTween = DOTween.To(() => x = 0, value => x = value, 10, duration).OnUpdate(() =>
        {
            if (x == 10)
            {
                ChangeTips();
            }
        }).SetEase(Ease.Linear).SetLoops(-1);
    }

    private void ChangeTips()
    {
        // Integer Random.Range excludes its upper bound, so temIndex is 0 to Length-2; rolling the
        // current index steps one forward with wrap, e.g. Length 4, current 2, roll 2 gives 3.
        temIndex = UnityEngine.Random.Range(0, tipStrs.Length - 1);
        if (nowTipIndex == temIndex)
        {
            nowTipIndex = (nowTipIndex + 1) % tipStrs.Length;
        }
        else
        {
            nowTipIndex = temIndex;
        }
        // Kills any typing tween still running, so two texts never type into tipsTex at once.
        txtTween.Kill();
        txtTween = tipsTex.DOText("Tips: " + tipStrs[nowTipIndex], 0.75f);
    }

    private void OnDestroy()
    {
        tipTween.Kill();
        txtTween.Kill();
    }
}
