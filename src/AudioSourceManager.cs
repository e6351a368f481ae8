/*
 * Plays background music, sound effects and a separate looping channel through three AudioSource
 * components taken from GameConfig: index 0 for music, 1 for one-shot effects and 2 for loops.
 * Named sounds are fetched as Addressables handles through the AudioClipFactory cache and are
 * played in a Completed callback once loading succeeds. At play time the stored music and effect
 * volumes are multiplied by a per-call factor. Mute overwrites those stored volumes, ContinueAduio
 * restores them from saved hall data, and the volume setters change them.
 */
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;


public class AudioSourceManager : Singleton<AudioSourceManager>
{
    /// <summary>
    /// Filled once in the constructor. Every method indexes 0 to 2, so GameConfig must carry at
    /// least three AudioSource components in that order.
    /// </summary>
    AudioSource[] audioSource;

    /// <summary>     /// 工厂     /// </summary>
    [HideInInspector]
    public AudioClipFactory factory;


    /// <summary>     /// 音乐音量     /// </summary>     
    float musicVolume = 1;
    /// <summary>     /// 音效音量     /// </summary>  
    float effectVolume = 1;
    /// <summary>     /// 最终音量     /// </summary>  
    float mvRido = 1;

    /// <summary>
    /// 构造方法 得到背景音乐组件 音效组件
    /// </summary>
    public AudioSourceManager()
    {
        audioSource = GameConfig.Instance.GetComponents<AudioSource>();

        audioSource[0].loop = true;//背景音乐播放
        audioSource[1].loop = false;
        // Channel 2 loops by default, and PlayLoopMusic may switch this per call.
        audioSource[2].loop = true;


        // The factory is created last and is given this manager; all clip lookups go through its
        // cache.
        factory = new AudioClipFactory(this);
    }



    public void MuteAudio()
    {
        // Goes through the setters, so the stored volumes themselves become 0. Later play calls
        // then also play silently until ContinueAduio or a setter restores them.
        OnMusicVChange(0);
        OnEffectVChange(0);
    }

    public void ContinueAduio()
    {
        try
        {
            // Any exception while reading the saved data falls to the catch, which restores both
            // volumes to 1.
            musicVolume = DataManager.Instance.localSaveStruct.HallDataAsset.VolumeSize;
            effectVolume = DataManager.Instance.localSaveStruct.HallDataAsset.SoundSize;

            OnMusicVChange(musicVolume);
            OnEffectVChange(effectVolume);
        }
        catch 
        {

            Debug.Log("无音效管理！");
            musicVolume = 1;
            effectVolume = 1;

            OnMusicVChange(musicVolume);
            OnEffectVChange(effectVolume);

        }
       
    }




    /// <summary>
    /// Only stores the volumes. The AudioSources are untouched until the next play call multiplies
    /// them into mvRido or a setter runs.
    /// </summary>
    public void SetMusicSound(float volume,float effect)
    {
        musicVolume = volume;
        effectVolume = effect;

    }



    /// <summary>     /// 设置声音开关     /// </summary>     /// <param name="f"></param>     
    public void SetMusicState(bool f)
    {
        // Writes the AudioSource volumes straight from saved hall data without updating
        // musicVolume or effectVolume. Here the loop channel follows SoundSize, while
        // OnMusicVChange gives it the music volume.
        if(f)
        {
            audioSource[0].volume = DataManager.Instance.localSaveStruct.HallDataAsset.VolumeSize;
            audioSource[1].volume = DataManager.Instance.localSaveStruct.HallDataAsset.SoundSize;
            audioSource[2].volume = DataManager.Instance.localSaveStruct.HallDataAsset.SoundSize;

        }
        else
        {
            audioSource[0].volume = 0;
            audioSource[1].volume = 0;
            audioSource[2].volume = 0;
        }

    }

    /// <summary>
    /// 停止背景音乐播放
    /// </summary>
    public void StopBg()
    {
        try
        {
            audioSource[0].Stop();
        }
        catch 
        {
            Debug.LogError("停止音乐失败！");
        }
    }

    /// <summary>
    /// 继续播放背景音乐
    /// </summary>
    public void ContinueBGMusic()
    {
        // Plays whatever clip channel 0 holds. After StopBg this starts over from the beginning
        // rather than resuming.
        audioSource[0].Play();
    }

    /// <summary>
    /// 播放大厅背景音乐
    /// </summary>
    public void PlayHallRoomBg()
    {
        try
        {
            // The hall entry is key -1 in LevleNameDictionary. A missing key throws and is logged
            // here, while load failures are already swallowed inside the factory.
            PlayBGMusic(factory.GetSingleResources("BGM_" + LevelNameDic.LevleNameDictionary[-1]));//大厅标识为-1
        }
        catch 
        {

            Debug.LogError("播放大厅背景音乐失败");

        }
       
    }

    /// <summary>
    /// 播放关卡背景音乐
    /// </summary>
    /// <param name="clip"></param>
    public void PlayLevelBg(AudioClip clip)
    {
        try
        {
            // Exceptions from the clip overload, such as from a null clip, are caught and logged
            // here.
            PlayBGMusic(clip);
        }
        catch 
        {

            Debug.LogError("播放关卡背景音乐失败");

        }

    }

    /// <summary>
    /// 播放加载界面背景音乐
    /// </summary>
    public void PlayLoadingBg()
    {
        try
        {
            PlayBGMusic(factory.GetSingleResources("BGM_" +LevelNameDic.LevleNameDictionary[-2]));
        }
        catch
        {

            Debug.LogError("播放加载界面背景音乐失败");

        }

    }




    /// <summary>
    /// 关卡找物音效
    /// </summary>
    public void PlayEffectAduio(AudioClip clip)
    {
        // Plays an already loaded clip on the effect channel through the private AudioClip
        // overload.
        PlayEffectMusic(clip);
    }


    /// <summary>
    /// 播放按钮点击音效
    /// </summary>
    public void PlayButtonAudioClip()
    {
        // Each named-effect method below follows this pattern: it fetches the cached handle by key
        // and plays it at factor 1, so the effect volume is used as it is.
        PlayEffectMusic(factory.GetSingleResources("Audio_Button"), 1);
    }

    /// <summary>
    /// 过场点击音效
    /// </summary>
    public void PlaClickAudioClip()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Clip"), 1);
    }

    /// <summary>
    /// 播放金币音效
    /// </summary>
    public void PlayCoinAudioClip()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Coin"), 1);
    }

    /// <summary>
    /// 播放加体力音效
    /// </summary>
    public void PlayPsLongAudioClip()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_AddPsLong"), 1);
    }

    /// <summary>
    /// 播放加体力音效
    /// </summary>
    public void PlayPsAudionClip()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_AddPs"), 1);
    }

    /// <summary>
    /// 播放订单刷新音效
    /// </summary>
    public void PlayAudioOrderFlash()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_OrderFlash"), 1);
    }

    /// <summary>
    /// 播放招募FNPC界面音效
    /// </summary>
    public void PlayAudioRecuitment()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Recuritment"), 1);
    }

    /// <summary>
    /// 播放新功能解锁音效
    /// </summary>
    public void PlayAudioTips()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Tips"), 1);
    }

    /// <summary>
    /// 正式入场倒计时音效
    /// </summary>
    public void PlayAudioCountDown()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_CountDown"), 1);
        // The first tick plays at once, and TimeTween schedules the next ones at 1, 2 and 3, with
        // the last one using the Go clip. Those later calls reuse the cached handle, so only the
        // first may have to wait for loading.
        HCUtils.TimeTween(1, null, () => { PlayEffectMusic(factory.GetSingleResources("Audio_CountDown"), 1); });
        HCUtils.TimeTween(2, null, () => { PlayEffectMusic(factory.GetSingleResources("Audio_CountDown"), 1); });
        HCUtils.TimeTween(3, null, () => { PlayEffectMusic(factory.GetSingleResources("Audio_CountDown_Go"), 1); });
    }


    /// <summary>
    /// 关卡立即结束后评分 音效
    /// </summary>
    public void PlayAudioGameSuc()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_GameSuc"), 1);
    }

    /// <summary>
    /// 关卡失败结束时 音效
    /// </summary>
    public void PlayAudioGameFail()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_GameFail"), 1);
    }

    /// <summary>
    /// 播放招募FNPC界面招募音效 Audio_RecuritmentShow
    /// </summary>
    public void PlayAudioRecuitmentShow()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_RecuritmentShow"), 1);
    }


    /// <summary>     /// 找物物品点击播放声音     /// </summary>
    public void PlayAudioFindAchievementItemClick()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_FindAchievementItemClick"), 1);
    }

    /// <summary>
    /// 播放点击特殊道具    
    /// </summary>
    public void PlayAduioSpecialEffect()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_CLickSpecial"), 1);
    }


    /// <summary>
    /// 找到成就集物品时  音效
    /// </summary>
    public void PlayAudioGetAchievementProp()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_GetAchieveProp"), 1);
    }

    /// <summary>
    /// 播放删除音效
    /// </summary>
    public void PlayAduioDelete()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Delete"), 1);
    }

    /// <summary>     /// 播放找物成功音效     /// </summary>
    public void PlayAudioLevelATSuc()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Level_FindSuc"), 1);
    }

    /// <summary>     /// 播放找物失败音效     /// </summary>
    public void PlayAudioLevelATFail()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_Level_FindFail"), 1);
    }

    /// <summary>
    /// 播放金币爆开音效
    /// </summary>
    public void PlayAudioGoldBaokai()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_JBBaoKai"), 1);
    }

    /// <summary>
    /// 签到播放滚动卡牌音效
    /// </summary>
    public void PlayRollAudio()
    {
        // Routed to channel 2 with looping off, so StopLoopMusic can cut it short without touching
        // one-shot effects on channel 1.
        PlayLoopMusic(factory.GetSingleResources("Audio_SignIn_Roll"), 1, false);
    }


    /// <summary>
    /// 签到播放滚动卡牌停止音效
    /// </summary>
    public void PlayRollEndAudio()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_SignIn_StopRoll"), 1);
    }


    /// <summary>
    /// 签到翻牌滚动停止后显示音效
    /// </summary>
    public void PlayScaleNumAudio()
    {
        PlayEffectMusic(factory.GetSingleResources("Audio_SignIn_ShowNum"), 1);
    }



    /// <summary>     /// 播放背景音乐     /// </summary>     /// <param name="audioClip"></param>     /// <param name="_volue"></param>   
    public void PlayBGMusic(AsyncOperationHandle<AudioClip> audioClip, float _volue = 1)
    {
        // An invalid handle, such as the default one returned by a failed lookup, is ignored.
        if (!audioClip.IsValid()) return;


        // Completed fires when loading ends. Addressables still calls a handler that is added
        // after the load has already finished, so cached clips also play.
        audioClip.Completed += (handle =>
        {
            if (audioClip.Status == AsyncOperationStatus.Succeeded)
            {
                // Example: musicVolume 0.5 with factor 1 gives a channel volume of 0.5; after
                // MuteAudio it gives 0.
                mvRido = musicVolume * _volue;
                audioSource[0].volume = mvRido;
                audioSource[0].clip = audioClip.Result;
                // LoadAudioData makes sure the sample data is in memory before Play.
                audioSource[0].clip.LoadAudioData();
                audioSource[0].Play();
            }

        });
    }

    public void PlayBGMusic(AudioClip audioClip, float _volue = 1)
    {
        mvRido = musicVolume * _volue;
        audioSource[0].volume = mvRido;
        audioSource[0].clip = audioClip;
        audioSource[0].clip.LoadAudioData();
        audioSource[0].Play();
    }
    /// <summary>
    /// 播放循环音乐
    /// </summary>
    /// <param name="audioClip">剪辑片段</param>
    /// <param name="_volue"></param>
    /// <param name="isLoop">是否开启循环</param>
    public void PlayLoopMusic(AsyncOperationHandle<AudioClip> audioClip, float _volue = 1, bool isLoop = true)
    {
        if (!audioClip.IsValid()) return;



        audioClip.Completed += (handle =>
        {
            if (handle.Status == AsyncOperationStatus.Succeeded)
            {
                // Channel 2's volume is not changed here. It keeps the value last set by
                // OnMusicVChange or SetMusicState, and mvRido only records the product.
                mvRido = effectVolume * _volue;
                // Loop is set per call, so a call with isLoop false stays in effect until the next
                // loop call.
                audioSource[2].loop = isLoop;
                audioSource[2].clip = handle.Result;
                audioSource[2].clip.LoadAudioData();
                audioSource[2].Play();
            }

        });
    }

    public void PlayLoopMusic(AudioClip audioClip, float _volue = 1, bool isLoop = true)
    {
        mvRido = effectVolume * _volue;
        audioSource[2].loop = isLoop;
        audioSource[2].clip = audioClip;
        audioSource[2].clip.LoadAudioData();
        audioSource[2].Play();
    }

    /// <summary>
    /// 停止播放loop音频
    /// </summary>
    public void StopLoopMusic()
    {
        try
        {
            audioSource[2].Stop();
        }
        catch 
        {
            Debug.LogError("停止音乐失败！");

        }
       
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="audioClip"></param>
    /// <param name="_volue"></param>
    public void PlayEffectMusic(AsyncOperationHandle<AudioClip> audioClip, float _volue = 1)
    {
        if (!audioClip.IsValid()) return;
        audioClip.Completed += (handle =>
        {
            if (handle.Status == AsyncOperationStatus.Succeeded)
            {
                mvRido = effectVolume * _volue;
                audioSource[1].volume = mvRido;
                // PlayOneShot lets several effects overlap on the one source, unlike setting the
                // clip and calling Play.
                audioSource[1].PlayOneShot(handle.Result);
            }

        });
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="audioClip"></param>
    /// <param name="_volue"></param>
    void PlayEffectMusic(AudioClip audioClip, float _volue = 1)
    {
        mvRido = effectVolume * _volue;
        audioSource[1].volume = mvRido;
        audioSource[1].PlayOneShot(audioClip);
    }


    /// <summary>     /// 设置音乐音量     /// </summary>     /// <param name="_volume"></param>     
    public void OnMusicVChange(float _volume)
    {
        // The music volume drives both the music channel and the loop channel.
        musicVolume = _volume;
        audioSource[0].volume = musicVolume;
        audioSource[2].volume = musicVolume;
    }

    /// <summary>     /// 设置音效音量     /// </summary>     /// <param name="_volume"></param>     
    public void OnEffectVChange(float _volume)
    {
        // Only the one-shot channel follows the effect volume.
        effectVolume = _volume;
        audioSource[1].volume = effectVolume;
    }

    public void ClearAudioAsset()
    {
        // After this the cache is empty, and the next request for any clip starts a new load.
        factory.ClearAudioAsset();
    }
}
