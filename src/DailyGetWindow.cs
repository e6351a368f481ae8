/*
 * Runs the daily sign-in panel, which has two parts: a row of rolling multiplier numbers that pays
 * gold and physical strength for the current streak, and a track of cumulative sign-in milestones
 * whose rewards can be claimed. InitWindow runs once per instance and reads the sign-in config and
 * save data to lay out the milestone track (InitTop) and the roll row (InitButtom). SignIn writes
 * every save-data change first and then starts StartRoll. Each roll item reports its stop through
 * RollItemCallBack, and when signStopCount reaches signInCount the Fly coroutine animates the
 * payout and finally advances the progress bar. The result list is shared by SignIn, StartRoll,
 * Fly and RollItemCallBack, so its length and signInCount have to agree for Fly to start.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyGetWindow : HallWindowBase
{
    #region BaseInfo

    /// <summary>
    /// Guards InitWindow so that the layout, turnData and signInCount are computed only on the
    /// first open; later opens reuse them.
    /// </summary>
    private bool isInit = false;

    /// <summary>
    /// Number of roll stops expected before Fly begins. InitButtom sets it to the streak clamped to
    /// 0..6 plus one, which is the same count GetSignInResult draws for streaks below 5.
    /// </summary>
    private int signInCount;

    /// <summary>
    /// Stops counted so far by RollItemCallBack; InitButtom resets it to 0.
    /// </summary>
    private int signStopCount;
    /// <summary>
    /// 总奖励
    /// </summary>
    private int totalGet;

    /// <summary>
    /// 动画队列
    /// </summary>
    private Sequence seq;
    #endregion
    /// <summary>
    /// 进度条数据
    /// </summary>
    private List<float> progress = new List<float>() { 0,100,180,260,345,408,490 };
    /// <summary>
    /// 第几次奖励
    /// </summary>
    private int nowGet = 1;


    /// <summary>
    /// 结果 (签到天数）
    /// </summary>
    private List<int> result = new List<int>();

    /// <summary>
    /// 签到配置表
    /// </summary>
    private SignInCFGDataAsset sinInfo;

    /// <summary>
    /// 转圈信息
    /// </summary>
    private SignInTurnData turnData;


    /// <summary>
    /// Seven day slots. InitButtom indexes them by day, so slot i is day i+1, and StartRoll indexes
    /// them by position in result.
    /// </summary>
    [InspectorAddTileAndStyleAttribute("转转天数Item","")]
    public List<SignRollItems> signRollItems = new List<SignRollItems>();

    /// <summary>
    /// Multiplier signs between day slots: entry i-1 sits before slot i and takes that slot's lock
    /// state in InitButtom.
    /// </summary>
    [InspectorAddTileAndStyleAttribute("转转乘号的Item", "")]
    public List<SignRollChengHaoItem> signRollChenghaoItems = new List<SignRollChengHaoItem>();

    /// <summary>
    /// Claimed flag per milestone, loaded from save data in InitTop and set by
    /// GetAwardItemCallBack; InitInfo reads seven entries.
    /// </summary>
    private List<bool> continueIsGetReward = new List<bool>();

    /// <summary>
    /// Claimable flag per milestone. InitInfo sets an entry true when the milestone is reached and
    /// still unclaimed; nothing sets it back to false.
    /// </summary>
    private List<bool> isCanGetReward = new List<bool>() { false, false, false, false, false, false, false };

    /// <summary>
    /// Indexed like result: the last entry flies the physical-strength reward and all earlier
    /// entries fly gold.
    /// </summary>
    [InspectorAddTileAndStyleAttribute("飞的数字管理", "")]
    public List<DailySignInFlyItem> flyItems = new List<DailySignInFlyItem>();

    /// <summary>
    /// Parallel to signInDaysList: entry i belongs to the milestone signInDaysList[i], as do
    /// dayItem[i] and progress[i].
    /// </summary>
    [InspectorAddTileAndStyleAttribute("每日显示的奖励","")]
    public List<DayAwardItem> awardItem = new List<DayAwardItem>();

    [InspectorAddTileAndStyleAttribute("每日日期显示", "")]
    public List<DayIconItem> dayItem = new List<DayIconItem>();

    /// <summary>
    /// 所有能领取奖励的天数
    /// </summary>
    private List<int> signInDaysList = new List<int>(){ 1,2,3,5,7,15,30 };

    /// <summary>
    /// Cumulative sign-in days, read from save data in InitTop and read again at the end of Fly,
    /// after SignIn has incremented it.
    /// </summary>
    private int signInDays;

    #region Buttom
    [Space(15), Header("Buttom"), Tooltip("抽奖按钮管理类")]
    public SignInBtn btn_SinIn;

    [InspectorAddTileAndStyleAttribute("飞的目标位置", "")]
    public Transform goldTarget;
    public Transform powerTarget;

    [InspectorAddTileAndStyleAttribute("奖励Txt文本", "")]
    public Text txt_Reward;
    public Text txt_PowerReward;
    #endregion

    #region Top
    [Header("Top"),InspectorAddTileAndStyleAttribute("本轮已累积签到天数Txt", ""), ]
    public Text txt_AccumSignDays;
    [InspectorAddTileAndStyleAttribute("进度条", "")]
    public Image img_Progress;

    /// <summary>
    /// Indexed by reward type id 0..3, the same ids that BaseIDGetType and GetAwardItemCallBack
    /// switch on.
    /// </summary>
    [InspectorAddTileAndStyleAttribute("图片0金币 1体力 2临时工 3待补充","")]
    public Sprite[] sprite_Icon;

    [InspectorAddTileAndStyleAttribute("奖励TC","")]
    public DailyGetShowTC getWindow;


    /// <summary>
    /// Background given to the current day's slot in InitButtom.
    /// </summary>
    [InspectorAddTileAndStyleAttribute("蓝底图片", "")]
    public Sprite sp_Lan;


    #endregion
    protected override void OpenWindow()
    {
        base.OpenWindow();
       
    }

    /// <summary>
    /// Loads the config that GetSignInResult draws from, then lays out the top and bottom areas.
    /// The isInit guard makes every later open skip all of this.
    /// </summary>
    protected override void InitWindow()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        sinInfo = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SignInCFGDataAsset>();
        InitTop();
        InitButtom();
        
    }
    #region Btn

    /// <summary>
    /// Opens the window with _isPlayOpen cleared only for the duration of the call, then restores
    /// the previous value so later opens behave as before.
    /// </summary>
    public void BtnCLick_OpenWindow_MuteAudio()
    {
        bool wasPlayOpen = _isPlayOpen;
        _isPlayOpen = false;
        OpenWindow();
        _isPlayOpen = wasPlayOpen;
    }

    public void SignIn()
    {
        btn_SinIn.SetBtnState(SignIning,"签到中..");
        // The back button stays hidden until the end callback of the last gold fly in Fly shows it
        // again.
        HCUtils.Hide(_btnBack.gameObject);
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("qiandao_zhudong");
        // All rewards and counters are committed here, before any animation, so the save already
        // holds the outcome while the roll is playing.
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily = false;
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.LastSignInTime = Singleton<HallTimeService>.Instance.GetCurTimeStamp().ToString();

        // Drawn before ContinueSignInDays is incremented, so the roll count follows the streak
        // before today: a streak of 2 gives 3 rolls.
        totalGet = GetSignInResult();
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult = result;
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.GoldCount += totalGet;
        // GetSignInResult shuffles result, so this is whichever roll ended up last. InitButtom and
        // Fly show the same last element as the strength reward.
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount += result[result.Count-1];
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays++;
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.SignInToTalDays++;
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.SignInDays++;
        InitAccumSignInTxt();

        StartCoroutine(StartRoll());
    }
    /// <summary>
    /// 开始转圈
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartRoll()
    {
        // Starts each slot 0.2 s apart with its target number, holds for 1 s, then stops the slots
        // 0.25 s apart. The stops come back through RollItemCallBack, registered with each slot in
        // InitButtom.
        Singleton<AudioSourceManager>.Instance.PlayRollAudio();
        for (int i = 0; i < result.Count; i++)
        {
            SignRollItems itemInfo = signRollItems[i];
            itemInfo.StartRoll(result[i].ToString());
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < result.Count; i++)
        {
            StopRoll(i);
            yield return new WaitForSeconds(0.25f);
        }

       
    }

    private IEnumerator Fly()
    {
        // Counts the physical-strength text up from 0 to the last roll over 0.5 s, then flashes
        // the strength counter from that text's position.
        int count = 0;
        int lastIndex = result.Count - 1;
        flyItems[lastIndex].PowerFly(result[lastIndex]);
        yield return new WaitForSeconds(0.6f);
        DOTween.To(() => count,
            x => count = x,
            result[lastIndex],
            0.5f)
            .OnUpdate(() =>
            {
                txt_PowerReward.text = count.ToString();
            }).OnComplete(() =>
            {
                 MonoSingleton<HallRoomService>.Instance.FlashPsValue(txt_PowerReward.transform.position);
                });
        yield return new WaitForSeconds(0.8f);
        // The running product restarts at 1 and is multiplied once per roll, so rolls 5, 7, 9 show
        // 5, then 35, then 315, ending at totalGet.
        nowGet = 1;
        for (int i = 0; i < result.Count; i++)
        {
            yield return new WaitForSeconds(0.5f);
            if (i != result.Count - 1)
            {
                // Copies i because a for-loop variable is shared by every closure; without the
                // copy, each callback would read the loop's final value.
                int temp = i;
                flyItems[temp].GoldFly(result[temp], () =>
                {

                    nowGet *= result[temp];
                    txt_Reward.text = nowGet.ToString();
                    Bratch();
                }, null);
            }
            else
            {
                int temp = i;
                // For the final roll, the first callback also flashes the gold counter, and the
                // second callback updates the milestone track and restores the back button.
                flyItems[temp].GoldFly(result[temp], () =>
                {

                    nowGet *= result[temp];
                    txt_Reward.text = nowGet.ToString();
                    Bratch();
                    MonoSingleton<HallRoomService>.Instance.FlashGoldVlaue(txt_Reward.transform.position);
                }, () =>
                {
                    //结束
                    signInDays = MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.SignInDays;
                    // signInDays already includes today here. When the helper does not return -1,
                    // the bar tweens to the milestone width at that index and the milestone's day
                    // and award items become claimable; otherwise the bar tweens to the
                    // interpolated width.
                    int index = HCUtils.GetFirstNumIndexInList(signInDaysList,signInDays);
                    if (index != -1)
                    {
                        // Tweens a local copy that starts at the current width and writes it back
                        // on each update through SetSizeDeltaX.
                        float barWidth = img_Progress.rectTransform.sizeDelta.x;

                        DOTween.To(() => barWidth,
                           x => barWidth = x,
                           progress[index],
                           0.5f)
                           .OnUpdate(() =>
                           {
                               HCUtils.SetSizeDeltaX(img_Progress.rectTransform, barWidth);
                           }).OnComplete(() =>
                           {
                               dayItem[index].SetCanGetState();
                               awardItem[index].SetCanGetState();
                           });

                    }
                    else
                    {
                        float barWidth = img_Progress.rectTransform.sizeDelta.x;
                        float targetWidth = BaseSinIndaysGetProgress(signInDays);
                        DOTween.To(() => barWidth,
                            x => barWidth = x,
                            targetWidth,
                             0.2f)
                             .OnUpdate(() =>
                             {
                                 HCUtils.SetSizeDeltaX(img_Progress.rectTransform, barWidth);
                             });
                    }
                    HCUtils.Show(_btnBack.gameObject);
                });
                
            }
        }
    }
    /// <summary>
    ///关闭 揭开
    /// </summary>
    /// <param name="index"></param>
    private void StopRoll(int index)
    {
        signRollItems[index].EndRoll();
    }
 
    private void SignIning()
    {
        Debug.Log("签到中");
    }
    private void Signed()
    {
        Debug.Log("今日已签到");
    }
    #endregion

    #region Init

    private void InitTop()
    {
        InitAccumSignInTxt();
        // turnData depends on GetSignInTurn, so each block of 30 cumulative days uses its own
        // turn's reward config. The calls below run in order: InitInfo needs continueIsGetReward
        // and signInDays, and InitAwardItem needs InitInfo's flags.
        turnData = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SignInCFGDataAsset>().GetTurnInfo(GetSignInTurn());
        continueIsGetReward = MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.ContineSignInIsGetReward;
        signInDays = MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.SignInDays;
        InitInfo();
        InitAwardItem();
        InitDayItem();
        InitProgress();
    }
    private void InitAccumSignInTxt()
    { 
        txt_AccumSignDays.text = string.Format("{0}天", MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.SignInDays);
    }
    private void InitInfo()
    {
        // Fixed at seven milestones. With 6 days signed, the 1-, 2-, 3- and 5-day milestones are
        // flagged, each only if it is still unclaimed.
        for (int i = 0; i < 7; i++)
        {
            
            if (signInDays>=signInDaysList[i] && (!continueIsGetReward[i]))
            {
                isCanGetReward[i] = true;
            }
        }
    }

    private void InitAwardItem()
    {
        // Maps the two flags to a state: unclaimed and claimable gives UnGet, claimed and not
        // claimable gives Got, and neither gives UnFinish. The fourth combination does not come
        // out of InitInfo, which only flags unclaimed milestones.
        AwardState state = AwardState.None;
        for (int i = 0; i < awardItem.Count; i++)
        {
            if (!continueIsGetReward[i] && isCanGetReward[i])
            {
                
                state = AwardState.UnGet;
            }
            else if (continueIsGetReward[i]&&!isCanGetReward[i])
            {
                state = AwardState.Got;
            }
            else if(!continueIsGetReward[i] && !isCanGetReward[i])
            {
                state = AwardState.UnFinish;
            }
            // The label is the milestone's day count. The icon and type name come from this turn's
            // reward type, and the amount is formatted by ConventUnits_W. GetAwardItemCallBack
            // receives the index when the reward is claimed.
            awardItem[i].InitState(state,i, signInDaysList[i] + "天", sprite_Icon[turnData.rewardType[i]], BaseIDGetType(turnData.rewardType[i]), HCUtils.ConventUnits_W(turnData.rewardCount[i]), GetAwardItemCallBack);
    
        }
    }

    private void InitDayItem()
    {
        for (int i = 0; i < dayItem.Count; i++)
        {
            // The second argument is true while the milestone has not been reached.
            dayItem[i].InitDayIcon(signInDaysList[i].ToString(), signInDays >= signInDaysList[i] ? false : true);
        }
    }

    private void InitProgress()
    {
        // The interpolated width is non-zero only between milestones (4, 6, 8..14 and 16..29
        // days). Otherwise the bar snaps to the highest milestone reached: 5 days gives index 3
        // and width 260, and 0 days gives index 0 and width 0.
        float progressX = BaseSinIndaysGetProgress(signInDays);
        if (progressX != 0)
        {
            HCUtils.SetSizeDeltaX(img_Progress.rectTransform, progressX);
        }
        else
        {
            int indexX = -1;
            for (int i = signInDaysList.Count - 1; i >= 0; i--)
            {

                if (signInDays >= signInDaysList[i])
                {
                    indexX = i;
                    break;
                }
            }
            if (indexX == -1)
            {
                indexX = 0;
            }
            HCUtils.SetSizeDeltaX(img_Progress.rectTransform, progress[indexX]);
        }
        
    }
    /// <summary>
    /// 初始化底部
    /// </summary>
    private void InitButtom()
    {
        
        int temp1 = MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays;
        // A streak of 7 or more means all seven slots stay unlocked even after today's sign-in.
        temp1 = temp1 < 7 ? 0 : 1;

        bool showLastStopBtnState = temp1 == 1 ? true : false;

        int baseCount = MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays;
        // Slot of the day being signed for: the streak clamped to 0..6.
        baseCount = Mathf.Clamp(baseCount, 0, 6);
        signInCount =  baseCount+1;
        signStopCount = 0;

        if (MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily)
        {
            
            btn_SinIn.SetBtnState(SignIn,"签 到");

        }
        else
        {
            btn_SinIn.SetBtnState(Signed,"已完成");
            btn_SinIn.ShowFinishBtn();
            if (!showLastStopBtnState)
            {
                // After signing, the streak already counts today, so the current slot steps back
                // one: a streak of 3 gives slot 2, the third day. From a streak of 7 upward, the
                // clamp already holds slot 6.
                baseCount -= 1;
            }
        }
        
        
        // Slots up to baseCount get unlocked day labels, and the sign in front of each unlocked
        // slot after the first is unlocked; the remaining slots and their signs are locked.
        for (int i = 0; i < baseCount+1; i++)
        {
            
            signRollItems[i].SetDays("第" + HCUtils.ChineseCapital((i + 1).ToString()) + "天",false);
            if (i != 0)
            {
                signRollChenghaoItems[i-1].SetLockState(false);
             
            }
        }
        for (int i = baseCount+1; i < 7; i++)
        {
            signRollItems[i].SetDays("第" + HCUtils.ChineseCapital((i + 1).ToString()) + "天",true);
            signRollChenghaoItems[i-1].SetLockState(true);
        }

        
        signRollItems[baseCount].SetDi(sp_Lan);

       
        for (int i = 0; i < signRollItems.Count; i++)
        {
            signRollItems[i].Init(i, RollItemCallBack);
        }
        txt_Reward.text = 0.ToString();
        txt_PowerReward.text = 0.ToString();
        if (!MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily)
        {
            
            // Restores the finished view from the saved roll: the product goes into the gold text
            // and the last value into the strength text, matching what SignIn paid.
            List<int> lastResult = MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.LastSignInResult;
            if (lastResult.Count != 0)
            {
                int product = 1;
                for (int i = 0; i < lastResult.Count; i++)
                {
                    signRollItems[i].SetNum(lastResult[i]);
                    product *= lastResult[i];
                }
                HCUtils.DLog(product);
                txt_Reward.text = product.ToString();
                txt_PowerReward.text = lastResult[lastResult.Count - 1].ToString();
            }
            
        }
        
        for (int i = 0;i < flyItems.Count;i++)
        {
            flyItems[i].Init(goldTarget, powerTarget);
        }

    }

    #endregion


    #region CallBack

    private void GetAwardItemCallBack(int index)
    {
        Debug.Log(index+"奖励收集!");
        // Marks the milestone claimed and returns its day icon to normal. Then, by reward type, it
        // shows the popup and grants the amount: 0 is gold, 1 physical strength, 2 the 临时工 count,
        // 3 the order count.
        continueIsGetReward[index] = true;
        dayItem[index].SetNormalState();
        if (turnData.rewardType[index] == 0)
        {
            getWindow.OpenWindow(sprite_Icon[turnData.rewardType[index]], "金币", "+" + turnData.rewardCount[index]);
            MonoSingleton<HallRoomService>.Instance.ChangeGold(turnData.rewardCount[index], null, true);
        }
        else if (turnData.rewardType[index] == 1)
        {
            getWindow.OpenWindow(sprite_Icon[turnData.rewardType[index]], "体力", "+" + turnData.rewardCount[index]);
            MonoSingleton<HallRoomService>.Instance.ChangePhysicalStrength(turnData.rewardCount[index]);
        }
        else if (turnData.rewardType[index] == 2)
        {
            getWindow.OpenWindow(sprite_Icon[turnData.rewardType[index]], "临时工", "+" + turnData.rewardCount[index]);
            MonoSingleton<HallRoomService>.Instance.ChangeRecuritmentCount(turnData.rewardCount[index]);
            Debug.Log("临时工增加");
        }
        else if(turnData.rewardType[index] == 3)
        {
            getWindow.OpenWindow(sprite_Icon[turnData.rewardType[index]], "订单", "+" + turnData.rewardCount[index]);
            MonoSingleton<HallRoomService>.Instance.ChangeOrderCount(turnData.rewardCount[index]);
            Debug.Log("订单增加！");
        }
       
    }

    private void RollItemCallBack(int i)
    {
        Debug.Log(i + "结束");
        // Counts stops. Only the stop that brings signStopCount up to signInCount ends the looping
        // audio, sets the button to its finished state and starts Fly.
        signStopCount++;
        if(signInCount == signStopCount)
        {
            Debug.Log(("结束" + totalGet));
            Singleton<AudioSourceManager>.Instance.StopLoopMusic();

            btn_SinIn.SetBtnState(Signed, "已完成");
            btn_SinIn.ShowFinishBtn();

            StartCoroutine(Fly());
        }
    }

    #endregion

    private int GetSignInTurn()
    {
        // The turn is cumulative days divided by 30. Once today is signed, SignInToTalDays already
        // includes it, so one is taken off: 30 before signing gives turn 1, and 30 after signing
        // gives (30-1)/30 = 0.
        if (MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily)
        {

           return  MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.SignInToTalDays / 30;
        }
        else
        {
           return  (MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.SignInToTalDays-1) / 30;
        }
    }

    private int GetSignInResult()
    {
        result.Clear();
        int nowResult = 0;

        int streakDays = MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.ContinueSignInDays;
        streakDays = Mathf.Clamp(streakDays, 0, 6);
        // Streaks of 5 and 6 (the sixth and seventh day) take a random preset list from the
        // config. Shorter streaks draw streak+1 numbers from 5 to 9, because the int overload of
        // Random.Range excludes its upper bound.
        if (streakDays == 5 || streakDays == 6)
        {
            if(streakDays == 5)
            {
                List<int> day6List = sinInfo.day6List[Random.Range(0, sinInfo.day6List.Count)].dayInfo;
                for (int i = 0; i < day6List.Count; i++)
                {
                    result.Add(day6List[i]);
                }
            }
            else
            {
                List<int> day7List = sinInfo.day7List[Random.Range(0, sinInfo.day7List.Count)].dayInfo;
                for (int i = 0; i < day7List.Count; i++)
                {
                    result.Add(day7List[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < streakDays +1; i++)
            {
                nowResult = Random.Range(5, 10);
                result.Add(nowResult);
            }
        }
        // The product is taken before shuffling, and shuffling only changes which slot shows which
        // number: 6 and 8 give 48 in either order.
        nowResult = 1;
        for (int i = 0; i < result.Count; i++)
        {
            nowResult *= result[i];
        }
        HCUtils.ShuffleList(result);
        Debug.Log("最终结果:"+nowResult);
        HCUtils.DLog(result);
        return nowResult;
    }
    private string BaseIDGetType(int id)
    {
        // Any id other than 0, 1 or 2 maps to the order label.
        if (id == 0)
        {
            return "金币";
        }else if(id == 1)
        {
            return "体力";
        }else if(id == 2)
        {
            return "临时工";
        }
        return "订单";
    }
    private void Bratch()
    {
        // Kills the previous pulse so rapid calls restart from the current scale instead of
        // stacking tweens. Each call plays the sound, scales to 1.35 over 0.18 s and back to 1
        // over 0.1 s.
        if (seq != null)
        {
            seq.Kill();
        }
        seq = DOTween.Sequence();
        Singleton<AudioSourceManager>.Instance.PlayScaleNumAudio();
        seq.Append(txt_Reward.transform.DOScale(1.35f, 0.18f));
        seq.Append(txt_Reward.transform.DOScale(1f, 0.1f));
    }

    /// <summary>
    /// 签到获得进度引导(特殊处理)
    /// </summary>
    /// <param name="signInDays"></param>
    /// <returns></returns>
    private float BaseSinIndaysGetProgress(int signInDays)
    {
        // Stays 0 for day counts that land on a milestone or fall outside the ranges below, which
        // InitProgress takes as a cue to use the milestone width.
        float sBase = 0;
        if (signInDays == 4)
        {
             // 4 days sits halfway between the 3- and 5-day widths: (260-180)/2+180 = 220.
             sBase = (progress[3] - progress[2]) / 2 + progress[2];
        }
        else if(signInDays == 6)
        {
            // 6 days sits halfway between the 5- and 7-day widths: (345-260)/2+260 = 302.5.
            sBase = (progress[4] - progress[3]) / 2 + progress[3];
        }
        else if(signInDays > 7 && signInDays < 15)
        {
            // 8..14 days spread over the 7-to-15 span; for example, 10 days gives 3/7 × (408-345)
            // + 345 = 372.
            sBase = (float)(signInDays - 7) / 7*(progress[5] - progress[4])+ progress[4];
        }else if(signInDays > 15 && signInDays < 30)
        {
            // Overwrites progress[5] for the lifetime of the list, so later reads of the 15-day
            // width and the 8..14 formula also use 443. For example, 20 days gives 5/14 ×
            // (490-443) + 443 ≈ 459.8.
            progress[5] = 443;
            sBase = (float)(signInDays - 15) / 14 * (progress[6] - progress[5]) + progress[5];
        }
        return sBase;
    }

}
