/*
 * Coordinates one level scene as a singleton. Awake picks the level id and starts an async load of
 * the shared "LevelCommonRes" prefab. Only when that load succeeds does it spawn the prefab, point
 * its first two child canvases at the main camera, read level data, initialise the sub-managers in
 * a fixed order, send the entry statistics event and start the background music. Sub-managers are
 * found on first use and cached, and other code reaches the AT, collection, chat and audio systems
 * through its forwarding methods. Chat panels go under one of two world canvases, picked by an
 * isTop flag.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.ResourceManagement.AsyncOperations;
using CSSJT;

public class LevelSceneMananger : MonoSingleton<LevelSceneMananger>
{

    /// <summary>
    /// Set in Awake from LevelNameDic and forced to 0 when isSceneComplete is false. It is used to
    /// turn relative ids into absolute ones, and statistics only use it when it is in the range 0
    /// to 60.
    /// </summary>
    [FenvaDexReadOnly]
    public int levelID;

    [InspectorLabelChange("是否开启测试弹窗功能", true)]
    public bool isTestTC;
    /// <summary>
    /// When false, Awake replaces the real level id with 0, so level 0's data is loaded instead.
    /// </summary>
    [InspectorLabelChange("场景是否完成(未完成使用敦煌数据)", true)]
    public bool isSceneComplete = true;
    /// <summary>
    /// 结算窗口
    /// </summary>
    PassCollectBox collectBox;
    //关于每个场景AT的相关管理器
    private ATBaseMananger atMgr;
    /// <summary>
    /// AT的弹窗
    /// </summary>
    private ChatMananger chatMgr;

    /// <summary>
    /// 纪念品管理器
    /// </summary>
    private CollectManangerNew collectMgr;
    /// <summary>
    /// 游戏旁边UI
    /// </summary>
    private SceneGamePanelMananger gamePanelMgr;

    /// <summary>
    /// NPC弹窗
    /// </summary>
    private ChatElementMananger elementMgr;

    private RecommendBox recommendBoxMgr;

    //音频管理器
    private AudioDataSource audioSource;

    #region 加载关卡中公用资源
    /// <summary>
    /// Both Awake and AddLevelCommomHandel subscribe to this handle's Completed event, so added
    /// callbacks wait for the same load.
    /// </summary>
    protected AsyncOperationHandle<GameObject> _levlecommonObjHander;
    #endregion
    public string levelStr = "";
    /// <summary>
    ///初始化关卡数据 
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        levelID = LevelNameDic.GetNowCityID(0);
        // This must run after the lookup above so it overrides the real id.
        if(!isSceneComplete)
            levelID = 0;
        _levlecommonObjHander = LoadAssetService.LoadPerfab("LevelCommonRes");
        _levlecommonObjHander.Completed += (handle) =>
        {
            // On a failed load nothing below runs: no data is read, no manager is initialised and
            // no music plays.
            if (_levlecommonObjHander.Status == AsyncOperationStatus.Succeeded)
            {
                var go = Instantiate(_levlecommonObjHander.Result);
                // The prefab needs at least two children, each with a Canvas, or these lines
                // throw.
                go.transform.GetChild(0).GetComponent<Canvas>().worldCamera = Camera.main;
                go.transform.GetChild(1).GetComponent<Canvas>().worldCamera = Camera.main;
                // ReadData runs before InitAllGameData so levelStr is set first; subclasses can
                // override both.
                ReadData();
                InitAllGameData();
                StatisticsMgr.Instance.SetEvent("ditu_in",levelID.ToString());
                PlayLevelBg();
            }
        };
    }
    protected virtual void Start()
    {
        // The range check keeps levelID a valid index into the per-city statistics arrays, which
        // are indexed up to 60.
        if (levelID >= 0 && levelID <= 60)
        {
            DataManager.instance.localSaveStruct.StatisticsDataAsset.AddPlayerJoinCityCount(levelID);
        }
    }
    /// <summary>
    /// 埋点
    /// </summary>
    public void JudgeIsAllSouGet()
    {
        // The event is sent only if no entry in the list is false, so an empty list also sends it.
        // Any exception, such as a missing AT manager or a bad index, is caught and only logged.
        try
        {
            for (int i = 0; i < AtMgr.isAcieveFinish.Count; i++)
            {
                if (AtMgr.isAcieveFinish[i] == false)
                    return;
            }
            if (levelID >= 0 && levelID <= 60)
            {
                StatisticsMgr.Instance.SetEvent("jnp_jrcs", DataManager.instance.localSaveStruct.StatisticsDataAsset.AlReadyCityPlayCount[levelID].ToString());
            }
        }
        catch
        {
            Debug.LogError("埋点出错！");
        }
    }
    #region 属性

    /// <summary>
    /// Looks the component up in the whole scene on first access. If none exists the field stays
    /// null and the search runs again on every access.
    /// </summary>
    protected ATBaseMananger AtMgr
    {
        get
        {
            if (atMgr == null)
            {
                atMgr = FindObjectOfType<ATBaseMananger>();
            }
            return atMgr;
        }
    }
    public PassCollectBox CollectBox
    {
        get
        {
            if (collectBox == null)
            {
                collectBox = FindObjectOfType<PassCollectBox>();
            }
            return collectBox;
        }
    }
    /// <summary>
    /// Unlike most of these properties, this looks only on the same GameObject as this singleton.
    /// </summary>
    protected ChatMananger ChatMgr
    {
        get
        {
            if (chatMgr == null)
            {
                chatMgr = GetComponent<ChatMananger>();

            }
            return chatMgr;
        }
    }
    public CollectManangerNew CollectMgr
    {
        get
        {
            if (collectMgr == null)
            {
                collectMgr = FindObjectOfType<CollectManangerNew>();
            }
            return collectMgr;
        }
    }

    protected SceneGamePanelMananger GamePanelMgr
    {
        get
        {
            if (gamePanelMgr == null)
            {
                gamePanelMgr = FindObjectOfType<SceneGamePanelMananger>();
            }
            return gamePanelMgr;
        }
    }

    /// <summary>
    /// Also looks only on this GameObject, not the whole scene.
    /// </summary>
    protected ChatElementMananger ElementMgr
    {
        get
        {
            if (elementMgr == null)
            {
                elementMgr = GetComponent<ChatElementMananger>();

            }
            return elementMgr;
        }
    }

    public RecommendBox RecommendBoxMgr
    {
        get
        {
            if (recommendBoxMgr == null)
            {
                recommendBoxMgr = FindObjectOfType<RecommendBox>();
            }
            return recommendBoxMgr;
        }
    }

    protected AudioDataSource AudioSource
    {
        get
        {
            if (audioSource == null)
            {
                audioSource = FindObjectOfType<AudioDataSource>();
            }
            return audioSource;
        }
    }

    #endregion
    #region 初始化
    //对读表的数据处理
    protected virtual void ReadData()
    {
        // Throws if DataManager returns no level data for levelID.
        levelStr = MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(levelID).LevelInfo;
    }
    //每个场景需要初始化的数据
    protected virtual void InitAllGameData()
    {
        // Each property resolves its manager here on first use. A missing manager throws and stops
        // every later Init call in this list.
        AudioSource.Init();
        GamePanelMgr.Init(isTestTC);
        CollectBox.Init();
        CollectMgr.InitLevelData(levelID);
        ElementMgr.InitElememt();
        AtMgr.GetDataAndInit();
        ChatMgr.Init();
        RecommendBoxMgr.Init();
    }
    #endregion
    #region 对聊天框的管理
    /// <summary>
    /// Takes a name effect from the pool and parents it under the top or mid world canvas.
    /// </summary>
    public ATShowNameModel GetNameModel(bool isTop)
    {
        if (isTop)
            return MonoSingleton<PoolManager>.Instance.atShowNameEffect.Get<ATShowNameModel>(ChatModelTopTran);
        else
            return MonoSingleton<PoolManager>.Instance.atShowNameEffect.Get<ATShowNameModel>(ChatModelMidTran);

    }

    Transform chatModelMidTran;
    public Transform ChatModelMidTran
    {
        get
        {
            if (chatModelMidTran == null)
            {
                // The leading slash limits the search to root objects. If none is found,
                // .transform throws; once found, the result is cached.
                chatModelMidTran = GameObject.Find("/Canvas_Game_World_200").transform;
            }
            return chatModelMidTran;
        }
    }

    Transform chatModelTopTran;
    public Transform ChatModelTopTran
    {
        get
        {
            if (chatModelTopTran == null)
            {
                chatModelTopTran = GameObject.Find("/Canvas_Game_World_400").transform;
            }
            return chatModelTopTran;
        }
    }

    //说NormalTip
    public void ShowNormalChat_AutoRecycle(string _chatStr, Vector3 _chatPos, bool isTop, TweenCallback chatEnd, Transform target = null, int strLimit = 8, int colorType = 0, ChatOffset offset = ChatOffset.mid)
    {
        // The top variant does not pass target, so it only has an effect for mid chats.
        if (isTop)
            ChatMgr.ShowNormalChat_AutoRecycle_Top(_chatStr, _chatPos, ChatModelTopTran, chatEnd, strLimit, colorType, offset);
        else
            ChatMgr.ShowNormalChat_AutoRecycle_Mid(_chatStr, _chatPos, ChatModelMidTran, chatEnd, target, strLimit, colorType, offset);
    }
    protected void CloseAllTopNormalChat()
    {
        ChatMgr.CloseAllTopChatModel();
    }

    //AT消失的聊天框显示
    public void ShowATDisappearChat(string _chatStr, Vector3 _chatPos, bool isTop, TweenCallback chatEnd)
    {
        if (isTop)
            ChatMgr.ShowATDisAppearChat(_chatStr, _chatPos, ChatModelTopTran, chatEnd);
        else
            ChatMgr.ShowATDisAppearChat(_chatStr, _chatPos, ChatModelMidTran, chatEnd);
    }
    //奖励聊天框显示
    public ATTaskRewardModel ShowATaskRewardPanel(AT_TaskBase info, Vector3 _chatPos, AT_CollectElement _element, bool isTop, TweenCallback chatEnd = null, ChatOffset offset = ChatOffset.left)
    {
        if (isTop)
        {
            // The sorting order goes with the chosen canvas: 500 for top, 220 for mid.
            _element.ElementContent.SprteR.sortingOrder = 500;
            return ChatMgr.ShowTaskRewardChatPanel(info, _chatPos, _element, ChatModelTopTran, chatEnd, offset);
        }
        else
        {
            _element.ElementContent.SprteR.sortingOrder = 220;
            return ChatMgr.ShowTaskRewardChatPanel(info, _chatPos, _element, ChatModelMidTran, chatEnd, offset);
        }
    }
    //问答聊天框显示
    public ATTriggerChatModel GetIssueTaskChat(bool isTop)
    {
        if (isTop)
            return ChatMgr.GetIssueTaskChat(ChatModelTopTran);
        else
            return ChatMgr.GetIssueTaskChat(ChatModelMidTran);
    }
    #endregion
    /// <summary>
    /// The callback runs only if the shared load succeeds; on failure it is dropped silently.
    /// </summary>
    public virtual void AddLevelCommomHandel(System.Action aa)
    {
        _levlecommonObjHander.Completed += (handle) =>
        {
            if (_levlecommonObjHander.Status == AsyncOperationStatus.Succeeded)
            {
                aa?.Invoke();
            }
        };
    }
    #region UI交互
    /// <summary>
    /// 改变当前是否在看某段广告
    /// </summary>
    /// <param name="f"></param>
    public void ChangeIsSeeAdvState(bool f)
    {
    }
    public void ChangeBackPackShowState(bool f)
    {
        if (f)
            CollectBox.OpenBackPack();
        else
            CollectBox.CloseBackPack();
    }
    #endregion
    #region 模块调用方法
    #region 对AT管理的方法
    /// <summary>
    /// 根据Id来获取某和AT累计需要花费的价钱，id为相对id，账本上的id
    /// </summary>
    /// <returns></returns>
    public int BaseIDGetAchieveMoney(int relativeID)
    {
        // The config table is indexed by absolute id, so the relative ledger id is converted with
        // the current levelID first.
        int id = HCUtils.ConvertToAbsoluteID(relativeID, levelID, true);
        return MonoSingleton<CFGMananger>.instance.GetGameCFG<SouvenirCFGDataAsset>()._SouvenirCfgs[id].souvenirCost;
    }
    /// <summary>
    /// 根据AtId来获取纪念品Sprite
    /// </summary>
    /// <param name="id">绝对Id</param>
    /// <returns></returns>
    public Sprite BaseIDGetAchieveSprite(int id)
    {
        // The id is used as a direct index, so an out-of-range id throws.
        return AtMgr.sprite_Achieve[id];
    }
    /// <summary>
    /// 根据Id来获取挑战任务某个AT问头的头像
    /// </summary>
    /// <param name="id">绝对Id</param>
    /// <returns></returns>
    public Sprite BaseIDGetIssueHead(int id)
    {
        return AtMgr.sprite_HeadIcon[id];
    }
    /// <summary>
    /// 根据Id来获取某个AT对象
    /// </summary>
    /// <param name="id">绝对Id</param>
    /// <returns></returns>
    public AT_TaskBase BaseIDGetAT(int id)
    {
        return AtMgr.baseItems[id];
    }
    #endregion
    #region 对搜集的处理
    /// <summary>
    /// 获取该纪念品是否已经获取
    /// </summary>
    /// <returns></returns>
    public bool GetAchieveIsAchieving(int index)
    {
        return CollectBox.GetIsAchieving(index);
    }
    /// <summary>
    /// 获取该纪念品是否已经获取
    /// </summary>
    /// <returns></returns>
    public bool GetAchievingIsComplete(int index)
    {
        return CollectBox.GetAchieveIsFinishAll(index);
    }
    /// <summary>
    /// The in-memory flag is indexed by the relative id as given, while the persisted record uses
    /// the converted absolute id.
    /// </summary>
    public void BaseIDSetAchieveIsComplete(int id, bool f = true)
    {
        AtMgr.isAcieveFinish[id] = f;
        DataManager.instance.localSaveStruct.PersistenceDataAsset.SetSouIsSeeTriggerAdv(HCUtils.ConvertToAbsoluteID(id, levelID, true));
    }
    public bool BaseIDGetAchieveIsComplete(int id)
    {
        // An out-of-range id logs an error and returns entry 0 instead. If the list is empty, that
        // fallback throws too.
        try
        {
            return AtMgr.isAcieveFinish[id];
        }
        catch
        {
            Debug.LogError("未找到纪念品是否完成信息！id:" + id);
            return AtMgr.isAcieveFinish[0];
        }
    }
    public List<bool> GetATAchieveIsCompleteInfo()
    {
        // This returns the live list, so changes made by callers change the AT manager's own
        // state.
        return AtMgr.isAcieveFinish;
    }
    public bool IsCanTriggerAchieve(int achieveID)
    {
        return AtMgr.IsCanContinue(achieveID);
    }
    public string GetTriggerLimitStr()
    {
        return AtMgr.RandomFindStr();
    }
    public void JudgeIsATHideTMark()
    {
        AtMgr.JudgeIsTriggerMax();
    }
    public EffectType GetEffectType()
    {
        return AtMgr.effect;
    }
    public Color GetSouNameColor()
    {
        return AtMgr.nameColor;
    }
    #endregion
    /*------------------------更新UI引用的方法------------------------------*/
    //根据接口获取纪念品Spritme
    public Sprite BaseIdGetCollectSprite(int id)
    {
        return CollectMgr.BaseIdGetCollectSprite(id);
    }
    public void Click_OpenGamePanel(int gameID)
    {
        Debug.Log("22");
        // Opening a game shows the top chat canvas; CloseGamePanel hides it and closes the top
        // chats that were open on it.
        GamePanelMgr.OpenGame(gameID);
        HCUtils.Show(ChatModelTopTran);
    }
    public void CloseGamePanel()
    {
        HCUtils.Hide(ChatModelTopTran);
        CloseAllTopNormalChat();
    }
    public void PreFinishGame()
    {
        // This uses the field, not the property, so CollectBox must already have been resolved,
        // which InitAllGameData does.
        collectBox.PreFinishGame();
    }
    public bool JuageIsGameOver()
    {
        // Also reads the field directly, with the same need for CollectBox to have been resolved
        // first.
        return collectBox.isGameEnd;
    }
    public void BackHome()
    {
        // Loads the scene whose name is stored under key -1 in LevleNameDictionary.
        MonoSingleton<SceneTranslation>.instance.LoadScene(LevelNameDic.LevleNameDictionary[-1]);
    }

    #endregion
    #region 关于切换场景音乐
    protected virtual void PlayLevelBg()
    {
        // Expects the level's AudioDataSource to hold a clip named "clip_bg".
        AudioSourceManager.Instance.PlayLevelBg(AudioSource.GetClip("clip_bg"));
    }
    //每个场景可能需要播放的音乐
    public virtual void PlayLevelAudio(string clipName)
    {
        AudioSourceManager.Instance.PlayEffectAduio(AudioSource.GetClip(clipName));
    }
    public virtual void PlayLoopAudio(string clipName, float _volue = 1, bool isLoop = true)
    {
        // _volue and isLoop are passed straight to the shared AudioSourceManager.
        AudioSourceManager.Instance.PlayLoopMusic(AudioSource.GetClip(clipName), _volue, isLoop);
    }
    #endregion

    #region 对新手指引的处理
    /// <summary>
    /// Empty hook that per-level subclasses can override.
    /// </summary>
    public virtual void StartSCTSGuide()
    {

    }
    /// <summary>
    /// 看视频特殊触发新手引导
    /// </summary>
    public void StartSeeVedioGuide()
    {
        // The guide runs only if the guide manager exists and the special video flag is unset. The
        // flag is set only in the completion callback, so an unfinished guide can start again on a
        // later call.
        if (NewGuideMgr.instance != null && !MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isFirstSeeVideo_Special)
        {
            NewGuideMgr.instance.StartGuide(15, () =>
            {
                MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isFirstSeeVideo_Special = true;
            });
        }
    }
    #endregion

    #region 抖枪安装24062
    private void SendJson()
    {
        var input = new Dictionary<string, string>();
    }
    private void GetJson()
    {
    }
    #endregion
}
