/*
 * Runs the souvenir detail popup. OpenWindow turns a level-relative souvenir index into an
 * absolute id and fills texts and images from that souvenir's config. It then picks which widgets
 * to show from completion, the state of the issue task and saved ad-viewed flags, and plays a
 * scale-and-fade intro. Two ad buttons reveal hint texts and save that they were seen, and the
 * collect button finishes the level task. AddAchieveFinishInfo fills achieveWaitToGetList, which
 * marks relative indexes that are waiting to be collected.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//纪念品面板
public class SouInfoTC_Level : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;

    #region 纪念品没有领取

    [InspectorAddTileAndStyleAttribute("委托人头像", (""))]
    public Image img_HeadQuestion;
    public Image img_Head;
    [InspectorAddTileAndStyleAttribute("触发人对话", (""))]
    public Text txt_triggerChat;
    [InspectorAddTileAndStyleAttribute("任务中..", (""))]
    public GameObject obj_Tasking;
    [InspectorAddTileAndStyleAttribute("领取按钮", (""))]
    public RectTransform btn_HuiGet;
    public RectTransform btn_LiangGet;
    #endregion
    public CanvasGroup canvansGroup;
    public GameObject obj_Close;

    #region  领取纪念品之后
    public Text txt_Des;
    public Image img_Sou;//这里之前处理过，如果领取直接设置为ALPHA为1 图片如果没有也不会影响状态
    public Text txt_SouName;
    public Text txt_State;
    public Text txt_GoldCount;
    public GameObject obj_Get;
    #endregion

    [HeaderAttribute("广告相关")]
    public CanvasGroup group_TriggerTipsBtn;
    public Text txt_TriggerTips;
    public CanvasGroup group_TipsBtn;
    public Text txt_Tips;

    /// <summary>
    /// Set by OpenWindow and run by either close path.
    /// </summary>
    private Action callBack;

    //当前查看的纪念品
    private int nowSouID = -1;

    private SouvenirCFG cfg;
    //这局状态不必存储在数据中，可以存储在局内状态中
    private List<int> achieveWaitToGetList = new List<int>();

    /// <summary>
    /// Stays false until the intro fade completes, so Z_CLoseWinowWhite cannot close the popup
    /// during the animation.
    /// </summary>
    private bool isCanClose = false;
    /// <summary>
    /// True once the finish hint has been unlocked, whether now or in saved data; JuadeIsOpenTips
    /// reads it on close.
    /// </summary>
    private bool isSeeFinishAdv = false;

    private void Awake() {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        achieveWaitToGetList = new List<int>();
    }

    /// <summary>
    /// 开启窗口 需要播放动画
    /// </summary>
    public void OpenWindow(int souID ,Action _callBack = null) {
        //状态初始化
        isCanClose = false;
        callBack = _callBack;
        // souID stays relative and goes to the LevelSceneMananger lookups, while nowSouID is
        // absolute and is used for the config table and saved flags.
        nowSouID =HCUtils.ConvertToAbsoluteID(souID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true);

        cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SouvenirCFGDataAsset>()._SouvenirCfgs[nowSouID];
        //应得
        txt_GoldCount.text = $"额外奖励:{cfg.souvenirCost}";

        // Every state widget is hidden first, so each branch below only has to show the widgets
        // that belong to its state.
        HCUtils.Hide(txt_TriggerTips.gameObject);
        HCUtils.Hide(txt_Tips.gameObject);

        HCUtils.Hide(group_TriggerTipsBtn.gameObject);
        HCUtils.Hide(group_TipsBtn.gameObject);

        HCUtils.Hide(img_HeadQuestion.gameObject);
        HCUtils.Hide(img_Head.gameObject);
        HCUtils.Hide(txt_triggerChat.gameObject);
        HCUtils.Hide(obj_Tasking);
        HCUtils.Hide(btn_HuiGet.gameObject);
        HCUtils.Hide(btn_LiangGet.gameObject);
        isSeeFinishAdv = false;
        HCUtils.Hide(obj_Get);
        // The saved flag decides whether the finish hint text shows at once or the ad button for
        // it is offered.
        if (MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.GetSouIsSeeAdv(nowSouID)) {
            isSeeFinishAdv = true;
            HCUtils.Show(txt_Tips.gameObject);
        } else {
            SetGroupState(group_TipsBtn, true);
        }

        txt_Des.text = cfg.souvenirDescription;
        txt_Tips.text = cfg.souvenirTips;
        txt_SouName.text = cfg.souvenirName;
        txt_TriggerTips.text = cfg.triggerInfo;
        img_Sou.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(souID);
        img_Head.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetIssueHead(souID);



        //判断是否领取
        if (MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveIsComplete(souID)) {
            SetStateTxtShow(true,false);
        } else {
            // Not collected: the image is dimmed and the grey collect button is shown by default.
            SetStateTxtShow(false,false);
            HCUtils.Show(btn_HuiGet.gameObject);
            if (MonoSingleton<LevelSceneMananger>.Instance.GetAchieveIsAchieving(souID)) {
                HCUtils.Show(img_Head.gameObject);
                //状态不为进行中
                if (! MonoSingleton<LevelSceneMananger>.Instance.GetAchievingIsComplete(souID) && achieveWaitToGetList.Contains(souID)) {
                    HCUtils.Show(btn_LiangGet.gameObject);
                    HCUtils.Hide(btn_HuiGet.gameObject);
                    HCUtils.Show(obj_Get);
                    AT_IssueTask temp = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAT(souID) as AT_IssueTask;
                    txt_triggerChat.text = temp.rewardTankWord;
                    HCUtils.Show(txt_triggerChat.gameObject);
                } else {
                    string curTriggerChatStr = "";
                    // If the task is not an AT_IssueTask, the as cast gives null and the call
                    // throws; the catch then shows the in-progress marker, just as an empty chat
                    // string does.
                    try {
                        //不需要每次都执行这个函数
                        curTriggerChatStr = ((MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAT(souID) as AT_IssueTask).GetTriggerChatStr());
                        //去掉所有的回车
                        if (!string.IsNullOrEmpty(curTriggerChatStr)) {
                            // Removes every carriage return and line feed, e.g. "a\r\nb" becomes
                            // "ab".
                            curTriggerChatStr = Regex.Replace(curTriggerChatStr, @"[\r\n]", "");
                            txt_triggerChat.text = curTriggerChatStr;
                            HCUtils.Show(txt_triggerChat.gameObject);
                        } else {
                            HCUtils.Show(obj_Tasking);
                        }

                    } catch {
                        HCUtils.Show(obj_Tasking);
                    }

                }
            } else {
                //显示任务未知启动状态
                if (MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.GetSouIsSeeTriggerAdv(nowSouID)) {
                    HCUtils.Show(txt_TriggerTips.gameObject);
                    HCUtils.Show(img_Head.gameObject);
                } else {
                    //状态为任务未激活
                    HCUtils.Show(img_HeadQuestion.gameObject);
                    // Sets the question image's colour before it shows; SeeTriggerAdvResult later
                    // fades it out.
                    img_HeadQuestion.color = HCUtils.alpha1Color;
                    SetGroupState(group_TriggerTipsBtn, true);
                }
            }
        }
        OpenAni();
    }

    /// <summary>
    /// 添加gamelevel任务结束 那么会点击礼物
    /// </summary>
    /// <param name="index"></param>
    public void AddAchieveFinishInfo(int index) {
        achieveWaitToGetList.Add(index);
    }


    //播放界面动画
    private void OpenAni() {
        HCUtils.Hide(obj_Close);
        // The panel starts at 0.85 scale and grows to 1 over 0.3 s while the group fades in over
        // 0.35 s; interaction, the close button and isCanClose come back only when the fade
        // completes.
        main.transform.localScale = Vector3.one * 0.85f;

        canvansGroup.alpha = 0f;
        canvansGroup.interactable = false;

        HCUtils.Show(main);
        HCUtils.Show(zhezhao);

        main.transform.DOScale(1f, 0.3f);
        canvansGroup.DOFade(1, 0.35f).OnComplete(() => {
            canvansGroup.interactable = true;
            HCUtils.Show(obj_Close);
            isCanClose = true;
        });

    }


    /// <summary>
    /// Unlike Z_CLoseWinowWhite, this path plays the button sound and does not check isCanClose;
    /// its button is hidden until the intro ends.
    /// </summary>
    public void Z_BtnClick_CLoseWindow() {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        // Has to run before nowSouID is reset, because JuadeIsOpenTips reads it.
        JuadeIsOpenTips();

        nowSouID = -1;
        callBack?.Invoke();
    }

    public void Z_CLoseWinowWhite() {
        if (!isCanClose) {
            return;
        }
        isCanClose = false;
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        JuadeIsOpenTips();
        nowSouID = -1;
        callBack?.Invoke();
    }

    #region 广告显示
    public void Z_BtnCLick_SeeTriggerTips() {
        // For the souvenir whose id equals SouvenirType.forestTJ, the result handler runs as a
        // success without playing an ad.
        if (nowSouID == (int)SouvenirType.forestTJ) {
            SeeTriggerAdvResult(true);
            return;
        }
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeTriggerAdvResult, (int)ADType.DakaQuestionMarkAdNumber, nowSouID);
    }

    /// <summary>
    /// On success it disables the ad group, crossfades the question image into the head image,
    /// fades in the trigger text and saves the flag under the absolute id; on failure nothing
    /// changes and the button stays usable.
    /// </summary>
    private void SeeTriggerAdvResult(bool isSuc) {
        if (isSuc) {
            SetGroupState(group_TriggerTipsBtn, false);
            img_HeadQuestion.DOFade(0f, 0.2f);
            img_Head.color = HCUtils.alpha0Color;
            HCUtils.Show(img_Head.gameObject);
            img_Head.DOFade(1f, 0.3f);
            group_TriggerTipsBtn.DOFade(0f, 0.2f).OnComplete(() => {
                HCUtils.Show(txt_TriggerTips.gameObject);
                HCUtils.Hide(group_TriggerTipsBtn.gameObject);
                txt_TriggerTips.DOFade(1f, 0.2f);
            });
            MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetSouIsSeeTriggerAdv(nowSouID);
        }

    }


    public void Z_BtnCLick_SeeFinishTips() {
        // For the souvenir whose id equals SouvenirType.alibaba, the hint is unlocked without
        // playing an ad.
        if (nowSouID == (int)SouvenirType.alibaba) {
            SeeAdvResult(true);
            return;
        }

        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdvResult, (int)ADType.DakaTombstoneAdNumber, nowSouID);
    }

    private void SeeAdvResult(bool isSuc) {
        if (isSuc) {
            SetGroupState(group_TipsBtn, false);
            isSeeFinishAdv = true;
            group_TipsBtn.DOFade(0f, 0.2f).OnComplete(() => {
                // The text starts at zero alpha so that the DOFade below can bring it in.
                txt_Tips.color = new Color(0.47058824f, 0.3372549f, 0.23529412f, 0f);
                HCUtils.Show(txt_Tips.gameObject);
                HCUtils.Hide(group_TipsBtn.gameObject);
                txt_Tips.DOFade(1f, 0.2f);
            });

            MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetSouIsSeeAdv(nowSouID);
        }
    }

    /// <summary>
    /// Disabling only blocks interaction and raycasts; alpha and active state are left to the
    /// caller's fade, which hides the group when it ends.
    /// </summary>
    private void SetGroupState(CanvasGroup group, bool isCanUse) {
        group.interactable = isCanUse;
        group.blocksRaycasts = isCanUse;
        if (isCanUse) {
            group.alpha = 1;
            HCUtils.Show(group.gameObject);
        }
    }

    #endregion

    /// <summary>
    /// 设置状态文字
    /// </summary>
    private void SetStateTxtShow(bool isfinish,bool isAni =false) {
        // Finished: the souvenir image at full colour, plus the head image and the trigger hint.
        if (isfinish) {
            txt_State.text = "已领取";
            img_Sou.color = new Color(1, 1, 1, 1);
            HCUtils.Show(img_Head.gameObject);
            img_Head.color = HCUtils.alpha1Color;
            HCUtils.Show(txt_TriggerTips.gameObject);
            HCUtils.Show(img_Head.gameObject);//去除纪念品动画后操作
        } else {
            txt_State.text = "未获得";
            // The same 0.2 is used for all four channels, so the image is both dark and mostly
            // transparent; Z_BtnClick_GetSou animates from this value.
            img_Sou.color = new Color(0.2f, 0.2f, 0.2f, 0.2f);
        }
    }

    public void Z_BtnClick_GetSou() {
        HCUtils.Hide(btn_LiangGet.gameObject);
        HCUtils.Hide(btn_HuiGet.gameObject);
        HCUtils.Hide(obj_Get);
        float temp =0.2f;
        txt_State.text = "已领取";
        // temp runs from 0.2 to 1 over 0.6 s and is written to all four channels, so the image
        // goes from the dimmed state to opaque white.
        DOTween.To(() => temp, (x) => temp = x, 1f, 0.6f).OnUpdate(()=> img_Sou.color = new Color(temp, temp, temp, temp));
        HCUtils.Hide(txt_triggerChat.gameObject);
        HCUtils.Hide(obj_Tasking.gameObject);
        HCUtils.Show(txt_TriggerTips.gameObject);

        //触发任务完成
        int lelveBaseIndex = HCUtils.ConvertToRelativeID(nowSouID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true);
        MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAT(lelveBaseIndex).AchieveTaskFinish();
    }

    //如果看了广告并且开启了任务 那么以下逻辑需要等 点击关闭界面才开始执行
    public void JuadeIsOpenTips() {
        // Runs on close: the find effect plays only when the finish hint is unlocked and the
        // souvenir's task is in progress.
        if (isSeeFinishAdv && MonoSingleton<LevelSceneMananger>.Instance.GetAchieveIsAchieving(HCUtils.ConvertToRelativeID(nowSouID,MonoSingleton<LevelSceneMananger>.Instance.levelID,true))) {
            //需要在任务信息界面关闭时候瞄一眼某个地方
            ShowFindEffect();
        }

    }

    public void ShowFindEffect() {
        AT_TaskBase temp = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAT(HCUtils.ConvertToRelativeID(nowSouID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
        // Each element flagged isShowTipsEffect gets a highlight on its MainObj, using the top
        // variant when isTopElement is set; the effect manager's Init runs first.
        if (temp != null && temp.isShowTipsFindEddect) {
            MonoSingleton<ATShowEffectMgr>.Instance.Init();
            for (int i = 0; i < temp.ATelements.Count; i++) {
                if (temp.ATelements[i].isShowTipsEffect) {
                    if (!temp.ATelements[i].isTopElement) {
                        MonoSingleton<ATShowEffectMgr>.Instance.SetEffect(temp.ATelements[i].MainObj);
                    } else {
                        MonoSingleton<ATShowEffectMgr>.Instance.SetTopEffect(temp.ATelements[i].MainObj);
                    }
                }
            }
        }
    }








}
