/*
 * Keeps the hall's gold and stamina counters in a save asset and mirrors them in the UI, animating
 * text changes with DOTween. Start binds the save asset and then calls InitPlayerData, and every
 * other method reads that asset, so Start must run first. Stamina regenerates one point per
 * _redundantTime interval. Checktime stores the next due timestamp, ShowTimeInfo either counts
 * down to it or credits missed intervals, and ChangePhysicalStrengthCount restarts the countdown
 * after each gain until the maximum is reached. An ad-backed refill button appears only while
 * stamina is at or below a threshold, and fly-in effects update the shown counts after they land.
 */
using DG.Tweening;
using EPOOutline;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoService : MonoBehaviour
{
    public Button _btnEnterSettingWindow;   //设置界面

    [Header("人物属性金币")]
    public Text _goldCount;
    [Header("人物属性体力")]
    public Text _physicalStrengthCount;

    [Header("体力冷却信息")]
    public Transform _physicalStrengthTrna;
    public Text _physicalStrengthTime;

    [Header("增加体力")]
    public Button _addPhysicalStrength;    //增加体力

    /// <summary>
    /// Upper limit for stamina; counts at or above it are treated as full, which collapses the
    /// timer panel and stops regeneration.
    /// </summary>
    public int _maxPSCount;

    /// <summary>
    /// Length of one regeneration interval. It is added directly to the stored timestamps, so it
    /// uses the same unit as HallTimeService timestamps.
    /// </summary>
    public int _redundantTime;  //冗余时间

    private PlayerDataAsset _playerDataAsset;

    /// <summary>
    /// Handle to the running countdown tween, kept so ShowTimeInfo and KillBill can stop it before
    /// another countdown starts.
    /// </summary>
    private Tween _physicalStrengthTimeTween;   //定时器动画

    [Header("是否是在线时间间隔")]
    public bool _isOnlineTime;   //是否是在线计时

    [Header("体力稀少检测阈值")]
    public int _psRareThreshold;

    [Header("广告奖励")]
    public int _adReward;

    [Header("体力特效")]
    public ParticleSystem _spEffect;
    [Header("飞行体力特效")]
    public Transform _spEffectFly;
    [Header("金币特效")]
    public Transform _goldEffect;

    /// <summary>
    /// Gold value the display is meant to show; FlashGoldValue animates it toward the saved count
    /// after its fly effect.
    /// </summary>
    public int _curshowGoldCount { get; private set; }

    public int _curshowPsCount { get; private set; }

    private void OnApplicationPause(bool pauseStatus)
    {
        try
        {
            // Only resuming (pauseStatus false) rebuilds the UI, so time spent paused is credited
            // through ShowTimeInfo; any exception thrown here is discarded.
            if (pauseStatus == false)
            {
                InitPlayerData();

            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// 初始化人物数据
    /// </summary>
    public void InitPlayerData()
    {
        _goldCount.text = HCUtils.ConventUnits_K(_playerDataAsset.GoldCount);
        _curshowGoldCount = _playerDataAsset.GoldCount;
        _physicalStrengthCount.text = _playerDataAsset.PhysicalStrengthCount.ToString() + "/" + _maxPSCount;
        _curshowPsCount = _playerDataAsset.PhysicalStrengthCount;
        CheckPSIsRare();//检查体力
        // Below max, the timer panel is shown at full scale and ShowTimeInfo credits elapsed time
        // or starts the countdown; at max, the panel is collapsed on Y.
        if (CheckPhysicalStrengthIsFull() == false)
        {
            _physicalStrengthTrna.localScale = new Vector3(1, 1, 1);
            ShowTimeInfo();
        }
        else
        {
            _physicalStrengthTrna.localScale = new Vector3(1, 0, 1);
        }
        // Effects are stopped, hidden and parked on their target counters, so a later fly starts
        // from a known state.
        _spEffect.Stop();
        _goldEffect.gameObject.SetActive(false);
        _goldEffect.transform.position = GoldAreaPostion;
        _spEffectFly.gameObject.SetActive(false);
        _spEffectFly.transform.position = PSAreaPostion;
    }

    /// <summary>
    /// 按钮点击体力加满
    /// </summary>
    private void Btn_AddPhysicalStrength()
    {
        // When not full, the confirm dialog's accept callback logs the event and starts the ad;
        // when full, only a notice is shown.
        if (CheckPhysicalStrengthIsFull() == false)
        {
            HallRoomBuilder.instance.GetTipsWindow().OpenTipsWindow("是否恢复满体力？", true, false, "确定", "确定", null, () =>
            {

                MonoSingleton<StatisticsMgr>.Instance.SetEvent("zjtl_anniu");
                Btn_ViewAD();

            });

        }
        else
        {


            HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.PhysicalStrengtFull);


        }

    }



    /// <summary>
    /// 更新人物属性[特殊情况使用]
    /// </summary>
    public void FlashPlayerData()
    {
    }

    /// <summary>
    /// 改变金币数量
    /// </summary>
    /// <param name="_changecount"></param>
    /// <param name="_updateAction">回调</param>
    /// <param name="_isPlayAudio">是否播放金币音效（默认为true）</param>
    public void ChangeGoldCount(int _changecount, Action _updateAction = null,bool _isPlayAudio=true)
    {
        // Positive amounts are always added. Zero or negative amounts need a balance at least
        // their absolute value: 40 gold with a change of -50 shows the no-gold notice and changes
        // nothing.
        if (_changecount > 0)
        {
            if (_isPlayAudio)
            {
                Singleton<AudioSourceManager>.Instance.PlayCoinAudioClip();
            }
            // The saved value changes at once. Only the local copy is tweened over 0.3 s, so the
            // text counts toward the new total and _updateAction runs on each tween update.
            int _curcount = _playerDataAsset.GoldCount;
            _playerDataAsset.GoldCount += _changecount;
            _curshowGoldCount = _playerDataAsset.GoldCount;
            DOTween.To(() => _curcount, (xx) => _curcount = xx, _curcount + _changecount, 0.3f).OnUpdate(() => 
            {
                _goldCount.text = HCUtils.ConventUnits_K(_curcount);
                _updateAction?.Invoke();
            });

        }
        else
        {
            if (_playerDataAsset.GoldCount >= System.Math.Abs(_changecount))
            {
                if (_isPlayAudio)
                {
                    Singleton<AudioSourceManager>.Instance.PlayCoinAudioClip();
                }
                int _curcount = _playerDataAsset.GoldCount;
                _playerDataAsset.GoldCount += _changecount;
                _curshowGoldCount = _playerDataAsset.GoldCount;
                DOTween.To(() => _curcount, (xx) => _curcount = xx, _curcount + _changecount, 0.3f).OnUpdate(() => 
                {
                    _goldCount.text = HCUtils.ConventUnits_K(_curcount);
                    _updateAction?.Invoke();
                });
            }
            else
            {
                HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.NoGold);
            }
        }

    }


    /// <summary>
    /// 改变体力数量
    /// </summary>
    /// <param name="_changecount"></param>
    public void ChangePhysicalStrengthCount(int _changecount, int _outoftime = 0, bool _isflay = false)
    {
        // For gains, the count is raised only while it is below max; if it is already full, the
        // timer panel is closed and nothing is added.
        if (_changecount > 0)
        {
            int _curcount = _playerDataAsset.PhysicalStrengthCount;
            if (CheckPhysicalStrengthIsFull() == false)
            {
                if (!_isflay)
                {
                    Singleton<AudioSourceManager>.Instance.PlayPsAudionClip();
                }
                else
                {
                    Singleton<AudioSourceManager>.Instance.PlayPsLongAudioClip();
                }

                _playerDataAsset.PhysicalStrengthCount += _changecount;
                _curshowPsCount = _playerDataAsset.PhysicalStrengthCount;
                // If the count is still below max after the gain, the countdown restarts with
                // _outoftime so that time already waited is subtracted; reaching max clears the
                // timestamp and hides the panel.
                if (CheckPhysicalStrengthIsFull() == false)
                {
                    ShowPhysicalStrengthInfo();
                    ShowTimeInfo(_outoftime);
                }
                else
                {
                    ClosePhysicalStrengthInfo();
                }
            }
            else
            {
                ClosePhysicalStrengthInfo();
            }

            // With _isflay set, the particle and text tween are skipped, because FlashPSVlaue
            // animates the text after its fly effect lands.
            if (!_isflay)
            {
                _spEffect.Play();
                DOTween.To(() => _curcount, (xx) => _curcount = xx, _playerDataAsset.PhysicalStrengthCount, 0.3f).OnUpdate(() => 
                {
                    _physicalStrengthCount.text = _curcount.ToString() + "/" + _maxPSCount;
                });
            }


        }
        else
        {
            // Spends need enough stamina; a zero change also lands in this branch and always
            // passes.
            if (_playerDataAsset.PhysicalStrengthCount >= System.Math.Abs(_changecount))
            {
                int _curcount = _playerDataAsset.PhysicalStrengthCount;
                _playerDataAsset.PhysicalStrengthCount += _changecount;
                _curshowPsCount = _playerDataAsset.PhysicalStrengthCount;
                // Dropping below max records a due timestamp through Checktime if none exists, and
                // marks cooling when that timestamp lies in the future.
                if (CheckPsIsRareThreshold() == true)
                {
                    Checktime(out long _curtimeStamp, out long _pointTimeStamp);
                    if (_pointTimeStamp - _outoftime > _curtimeStamp)
                    {
                        _playerDataAsset.PhysicalStrengthIsCooling = true;
                    }

                }
                else
                {
                    ClosePhysicalStrengthInfo();
                }
                // Stops the running countdown tween before the text tween starts.
                KillBill();
                DOTween.To(() => _curcount, (xx) => _curcount = xx, _curcount + _changecount, 0.3f).OnUpdate(() => 
                {
                    _physicalStrengthCount.text = _curcount.ToString() + "/" + _maxPSCount;
                });
            }
            else
            {
                // With too little stamina, a notice is shown and then the refill offer, which
                // itself shows only the full notice when stamina is at max.
                HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(TipsInfo.NoPhysicalStrength);
                Btn_AddPhysicalStrength();

            }

        }


    }

    #region 看广告获取体力

    /// <summary>
    /// Callback passed to PlayAD; a false result does nothing.
    /// </summary>
    public void ViewADCompleted(bool _f)
    {
        if (_f)
        {
            ///获取奖励
            TipsWindow _tipParm = HallRoomBuilder.instance.GetTipsWindow();
            // With at least four points missing, the fixed _adReward is granted. Otherwise exactly
            // the missing amount is granted: max 20 and count 18 gives 2, and a count at or above
            // max gives 0.
            if ((_maxPSCount - _playerDataAsset.PhysicalStrengthCount) >= 4)
            {
                ChangePhysicalStrengthCount(_adReward, 0, true);
                // The fly effect starts at the tips window's cancel button, and that window is
                // closed afterwards.
                FlashPSVlaue(_tipParm._cancleBtnGameObject.transform.position);
            }
            else
            {

                ChangePhysicalStrengthCount(_maxPSCount - _playerDataAsset.PhysicalStrengthCount > 0 ? (_maxPSCount - _playerDataAsset.PhysicalStrengthCount) : 0, 0, true);
                FlashPSVlaue(_tipParm._cancleBtnGameObject.transform.position);
            }

            CheckPSIsRare();

            _tipParm.BtnClick_CloseWindow();


        }

    }

    /// <summary>
    /// 按钮点击观看广告
    /// </summary>
    public void Btn_ViewAD()
    {
        // ViewADCompleted receives the ad result when the ad finishes.
        MonoSingleton<ADMgr>.Instance.PlayAD(ViewADCompleted, NPCADTpyes.AddPS,5);
        

    }

    #endregion

    #region 体力冷却【刷新动画】

    /// <summary>
    /// 判断当前体力值是否已满
    /// </summary>
    /// <returns></returns>
    private bool CheckPhysicalStrengthIsFull()
    {
        if (_playerDataAsset.PhysicalStrengthCount < _maxPSCount)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// 体力满值之前显示体力信息
    /// </summary>
    public void ShowPhysicalStrengthInfo()
    {

        _physicalStrengthTrna.DOScaleY(1f, 0.35f).SetEase(Ease.OutBack).OnComplete(() =>
        {

        });

    }
    /// <summary>
    /// 体力满值关闭体力显示信息
    /// </summary>
    public void ClosePhysicalStrengthInfo()
    {
        // Clearing the flag and setting the timestamp to -1 makes Checktime schedule a fresh full
        // interval on its next call.
        _playerDataAsset.PhysicalStrengthIsCooling = false;
        _playerDataAsset.NextTimephysicalStrengthTimeStamp = -1;

        _physicalStrengthTrna.DOScaleY(0f, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
        {
        });

    }

    /// <summary>
    /// 显示时间信息
    /// </summary>
    private void ShowTimeInfo(int _outoftime = 0)
    {
        // Killing the previous tween first keeps only one countdown running.
        if (_physicalStrengthTimeTween != null)
        {
            _physicalStrengthTimeTween.Kill();
        }
        Checktime(out long _curtimeStamp, out long _pointTimeStamp);
        // _outoftime moves the due time earlier by time already accrued. While that time is still
        // ahead, a linear tween counts down one per second; on completion it grants a point, and
        // that gain restarts the chain through ChangePhysicalStrengthCount.
        if (_pointTimeStamp - _outoftime > _curtimeStamp)//离开时间没有超过冷却时间
        {
            _playerDataAsset.PhysicalStrengthIsCooling = true;
            TimeSpan _curtimestamp = HallTimeService.Instance.GetTwoTimestampTime(_curtimeStamp, _pointTimeStamp - _outoftime);
            int _allSeconds = (int)_curtimestamp.TotalSeconds;
            _physicalStrengthTimeTween = DOTween.To(() => _allSeconds, (xx) => _allSeconds = xx, 0, _allSeconds).SetEase(Ease.Linear).OnUpdate(() =>
            {
                _physicalStrengthTime.text = HallTimeService.Instance.GetTimeForSencend_H(_allSeconds);
            }).OnComplete(() =>
            {
                _playerDataAsset.PhysicalStrengthIsCooling = false;
                _playerDataAsset.NextTimephysicalStrengthTimeStamp = -1;
                ChangePhysicalStrengthCount(1);
            });

        }
        else //计算当前体力值
        {
            // The due time has passed, so offline mode turns the elapsed span into whole
            // intervals. With a 300 interval and 700 elapsed, quotient 2 and remainder 100 add 2
            // points. ChangePhysicalStrengthCount then adds 1 for the due point and starts the
            // next countdown 100 shorter, at 200.
            if (!_isOnlineTime)
            {
                TimeSpan _curtimestamp = HallTimeService.Instance.GetTwoTimestampTime(_pointTimeStamp, _curtimeStamp);
                int _allSeconds = (int)_curtimestamp.TotalSeconds;
                int _Quotient = _allSeconds / _redundantTime;
                int _remainder = _allSeconds % _redundantTime;
                Debug.Log("Quotient==>" + _Quotient + "------------remainder==>" + _remainder);
                // If the credited intervals reach max, the count is clamped to max and the panel
                // is closed.
                if ((_playerDataAsset.PhysicalStrengthCount + _Quotient) >= _maxPSCount)
                {
                    int _curcount = _playerDataAsset.PhysicalStrengthCount;
                    _playerDataAsset.PhysicalStrengthCount = _maxPSCount;
                    _playerDataAsset.PhysicalStrengthIsCooling = false;
                    _playerDataAsset.NextTimephysicalStrengthTimeStamp = -1;
                    ClosePhysicalStrengthInfo();
                    DOTween.To(() => _curcount, (xx) => _curcount = xx, _playerDataAsset.PhysicalStrengthCount, 0.3f).OnUpdate(() => 
                    {
                        _physicalStrengthCount.text = _curcount.ToString() + "/" + _maxPSCount;
                    });
                }
                else
                {
                    _playerDataAsset.PhysicalStrengthCount += _Quotient;
                    _playerDataAsset.PhysicalStrengthIsCooling = false;
                    _playerDataAsset.NextTimephysicalStrengthTimeStamp = -1;
                    ChangePhysicalStrengthCount(1, _remainder);
                }
            }
            else
            {


                // Online mode credits just one point, however long has elapsed.
                _playerDataAsset.PhysicalStrengthIsCooling = false;
                _playerDataAsset.NextTimephysicalStrengthTimeStamp = -1;
                ChangePhysicalStrengthCount(1);

            }
        }


    }

    /// <summary>
    /// 获取当前时间距离服务器下一次加体力的时间间隔
    /// </summary>
    /// <returns></returns>
    public int Checktime(out long _curtimestamp, out long _pointtimestamp)
    {
        // Returns the interval length. If no due timestamp is stored (-1), the next one is set to
        // now plus one interval, so the first call after a reset starts a full interval.
        int _time = _redundantTime;
        _curtimestamp = HallTimeService.Instance.GetCurTimeStamp();
        if (_playerDataAsset.NextTimephysicalStrengthTimeStamp == -1)
        {
            _playerDataAsset.NextTimephysicalStrengthTimeStamp = _curtimestamp + _time;
        }

        _pointtimestamp = _playerDataAsset.NextTimephysicalStrengthTimeStamp;

        return _time;
    }

    #endregion

    #region 外部获取读取金币和体力并检测

    /// <summary>
    /// 检查金币是否足够
    /// </summary>
    /// <param name="_cost"></param>
    /// <returns></returns>
    public bool DetermineGoldsIsEnough(int _cost)
    {
        // Compares the absolute cost, so negative and positive costs are treated alike.
        if (Math.Abs(_cost) <= _playerDataAsset.GoldCount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 检查体力是否足够
    /// </summary>
    /// <param name="_cost"></param>
    /// <returns></returns>
    public bool DeterminePhysicalStrengthIsEnough(int _cost)
    {
        if (Math.Abs(_cost) <= _playerDataAsset.PhysicalStrengthCount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion
    private void Start()
    {
        _btnEnterSettingWindow.onClick?.AddListener(BtnClick_EnterSettingWindow);
        // The save asset must be bound before InitPlayerData, which reads it.
        _playerDataAsset = DataManager.Instance.localSaveStruct.PlayerDataAsset;
        InitPlayerData();
    }

    /// <summary>
    /// 杀掉定时器
    /// </summary>
    public void KillBill()
    {
        //重置
        _physicalStrengthTimeTween?.Kill();
    }

    /// <summary>
    /// 打开设置界面
    /// </summary>
    private void BtnClick_EnterSettingWindow()
    {
        HallRoomBuilder.instance.GetSettingWindow().BtnCLick_OpenWindow();
    }

    #region 增加体力通道设置



    private void OpenADDoor()
    {
        // Each open adds a click listener. CheckPSIsRare always closes first, which removes all
        // listeners, so listeners do not pile up.
        _addPhysicalStrength.onClick?.AddListener(() =>
        {
            Btn_AddPhysicalStrength();
        });
        _addPhysicalStrength.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
    }

    private void CloseADDoor()
    {
        _addPhysicalStrength.onClick?.RemoveAllListeners();
        _addPhysicalStrength.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack);

    }

    private void CheckPSIsRare()
    {
        CloseADDoor();
        // With a threshold of 5, the button shows at 5 or fewer points and is hidden at 6.
        if (_playerDataAsset.PhysicalStrengthCount <= _psRareThreshold)
        {
            OpenADDoor();
        }

    }

    /// <summary>
    /// True whenever stamina is below max; _psRareThreshold is not used here.
    /// </summary>
    private bool CheckPsIsRareThreshold()
    {
        if (_playerDataAsset.PhysicalStrengthCount >= _maxPSCount)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    #endregion
    #region 特效
    /// <summary>
    /// 金币浮动【特效飞动，飞动后刷新界面显示】
    /// </summary>
    public void FlashGoldValue(Vector3 _soursePos)
    {
        // A negative shown value is logged and the effect is skipped.
        if (_curshowGoldCount < 0)
        {
            Debug.LogError("数据不合法");
            return;
        }
        // The effect flies from the given position to the gold text in 0.8 s; only then is the
        // shown value tweened to the saved count.
        _goldEffect.transform.position = _soursePos;
        _goldEffect.gameObject.SetActive(true);
        Singleton<AudioSourceManager>.Instance.PlayCoinAudioClip();
        _goldEffect.DOMove(GoldAreaPostion, 0.8f).OnComplete(() =>
        {
            _goldEffect.gameObject.SetActive(false);

            DOTween.To(() => _curshowGoldCount, (xx) => _curshowGoldCount = xx, _playerDataAsset.GoldCount, 0.3f).OnUpdate(() => 
            {
                _goldCount.text = HCUtils.ConventUnits_K(_curshowGoldCount);
            });


        });
    }
    /// <summary>
    /// 体力浮动【特效飞动，飞动后刷新界面显示】
    /// </summary>
    public void FlashPSVlaue(Vector3 _soursePos)
    {
        if (_curshowPsCount < 0)
        {
            Debug.LogError("数据不合法");
            return;
        }
        _spEffectFly.transform.position = _soursePos;
        _spEffectFly.gameObject.SetActive(true);
        Singleton<AudioSourceManager>.Instance.PlayPsLongAudioClip();
        // The button, timer panel and countdown are updated at launch, before the 0.8 s flight;
        // the counter text updates only after landing.
        CheckPSIsRare();
        if (CheckPhysicalStrengthIsFull() == false)
        {
            ShowPhysicalStrengthInfo();
            ShowTimeInfo();
        }
        else
        {
            ClosePhysicalStrengthInfo();
        }
        _spEffectFly.DOMove(PSAreaPostion, 0.8f).OnComplete(() =>
        {
            _spEffectFly.gameObject.SetActive(false);
            DOTween.To(() => _curshowPsCount, (xx) => _curshowPsCount = xx, _playerDataAsset.PhysicalStrengthCount, 0.3f).OnUpdate(() => 
            {
                _physicalStrengthCount.text = HCUtils.ConventUnits_K(_curshowPsCount) + "/" + _maxPSCount;
            });
        });
    }


    /// <summary>
    /// Target positions are read from the text transforms on each call, so they follow any layout
    /// change.
    /// </summary>
    public Vector3 GoldAreaPostion
    {
        get
        {

            return _goldCount.transform.position;
        }
    }
    public Vector3 PSAreaPostion
    {
        get
        {
            return _physicalStrengthCount.transform.position;
        }
    }
    #endregion

    #region 代码块
    /// <summary>
    /// 加体力
    /// </summary>
    /// <param name="_count"></param>
    public void AddPS(int _count)
    {
        // Adds without the full-check or enough-check used by ChangePhysicalStrengthCount, then
        // rebuilds the whole display.
        _playerDataAsset.PhysicalStrengthCount += _count;
        InitPlayerData();
    }

    #endregion
}
