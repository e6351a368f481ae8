/*
 * Drives a full-screen tutorial overlay in which four masks (up, bottom, left, right) are resized
 * around a movable center rectangle, so only that rectangle is left open. A finger pointer, a
 * dialog with a head icon, a phone message and a black screen are shown as each step requires.
 * LoadNavNode picks the step kind from its NewGuideNavData: text-only steps collapse the hole,
 * touch steps move the camera to a world target and map its size into UI units, and UGUI steps
 * wrap a RectTransform. The hole animates through the DOTween sequence in guideSeq, and
 * isStartNavNode turns true only once the hole is placed. Taps routed from the mask models reach
 * Clicked, which ignores them until then and otherwise calls StepGuideUI to run the callback set
 * through SetL_clickedAction or AddL_clickedAction.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NewGuideUI : MonoBehaviour
{
    #region 常量数字
    /// <summary>
    /// Vertical gap in UI units between the hole and the finger when the finger is placed above or
    /// below it.
    /// </summary>
    private float fingerOffset_TB = 150f;
    /// <summary>
    /// Horizontal gap in UI units between the hole's side edge and the finger for left or right
    /// placement.
    /// </summary>
    private float fingerOffset_LR = 80f;
    #endregion

    #region 方法数值

    //头像
    public List<Sprite> headIcons;

    /// <summary>
    /// 遮罩父物体 裁剪系数
    /// </summary>
    private RectTransform guideMaskParent;

    /// <summary>
    /// 摄像头
    /// </summary>
    private Camera guidCamera;
    /// <summary>
    /// shade 物体
    /// </summary>
    private GameObject shadeObj;


    /// <summary>
    /// 当前相机的输入控制器
    /// </summary>
    [HideInInspector]
    public TouchInputController touchInputController;
    /// <summary>
    /// 摄像头控制
    /// </summary> 
    private MobileTouchCamera mobileTouchCamera;

    /// <summary>
    /// 是否已经开始引导节点
    /// </summary>
    private bool isStartNavNode = false;

    /// <summary>
    /// 开始划中间触控区
    /// </summary>
    private bool isTouchTargetAreaEnd = false;

    /// <summary>
    /// 指引单个目标
    /// </summary>
    private System.Action clickedAction = null;
    #endregion

    #region 脚本引用
    /// <summary>
    /// 遮罩 上
    /// </summary>
    private Image upMask;
    /// <summary>
    /// 遮罩上 裁剪系数
    /// </summary>
    private RectTransform upMaskRTran;
    /// <summary>
    /// 遮罩上 uiModel
    /// </summary>
    private NewGuideUIModel upUIModel;

    /// <summary>
    /// 遮罩 左
    /// </summary>
    private Image leftMask;
    /// <summary>
    /// 遮罩左 裁剪系数
    /// </summary>
    private RectTransform leftMaskRTran;
    /// <summary>
    /// 遮罩左 uiModel
    /// </summary>
    private NewGuideUIModel leftUIModel;


    /// <summary>
    /// 遮罩 右
    /// </summary>
    private Image rightMask;
    /// <summary>
    /// 遮罩右 裁剪系数
    /// </summary>
    private RectTransform rightMaskRTran;
    /// <summary>
    /// 遮罩右 uiModel
    /// </summary>
    private NewGuideUIModel rightUIModel;

    /// <summary>
    /// 遮罩 下
    /// </summary>
    private Image bottomMask;
    /// <summary>
    /// 遮罩下 裁剪系数
    /// </summary>
    private RectTransform bottomMaskRTran;
    /// <summary>
    /// 遮罩下 uiModel
    /// </summary>
    private NewGuideUIModel bottomUIModel;
    /// <summary>
    /// Component on the phoneMessage child; its StartPlayAnim runs when a step asks for the phone
    /// message.
    /// </summary>
    private NewGuidePhoneMessage phoneMessage;

    /// <summary>
    /// 遮罩 中
    /// </summary>
    private Image centerMask;
    /// <summary>
    /// 遮罩 中 裁剪系数
    /// </summary>
    private RectTransform centerMaskRTran;
    /// <summary>
    /// 遮罩 中 uiModel
    /// </summary>
    private NewGuideUIModel centerUIModel;

    /// <summary>
    /// 手指
    /// </summary>
    private RectTransform fingerRTran;
    /// <summary>
    /// Gesture pointers used only by text-only steps; ShowWordGuideArea shows at most one of the
    /// two per step.
    /// </summary>
    private RectTransform fingerScaleRTran;
    private RectTransform fingerNarrowRTran;
    private RectTransform phoneRTran;
    private RectTransform blackScreen;

    /// <summary>
    /// UI-space size of the guide canvas, copied from NewGuideMgr in Reset; FollowCenter measures
    /// every mask against half of these values.
    /// </summary>
    private float screenWidth;
    private float screenHight;
    /// <summary>
    /// When true, a step click closes the hole and fades the dialog. The phone message or one
    /// specific node sets it false so the overlay stays up; Reset and CloseContent set it back to
    /// true.
    /// </summary>
    private bool isHideBlack = true;
    #endregion

    #region 脚本属性
    /// <summary>
    /// 脚本自身 裁剪系统
    /// </summary>
    private RectTransform selfRTran;

    /// <summary>
    /// 圆形出场动画
    /// </summary>
    private RectTransform fameRTran;
    /// <summary>
    /// 移动 动画
    /// </summary>
    Sequence guideSeq;
    /// <summary>
    /// 内容
    /// </summary>
    RectTransform contenMainRTran;

    /// <summary>
    /// Alpha of the dialog box, faded in by ShowContent and out by HideContent.
    /// </summary>
    CanvasGroup contentCG;
    /// <summary>
    /// 内容
    /// </summary>
    Text contentText;
    GameObject obj_GuideNext;
    Image headIcon;
    /// <summary>
    /// Each content tween is killed before a new one starts, so two tweens never drive the same
    /// value at once.
    /// </summary>
    Tween contentTween;
    Tween contentCgTween;
    /// <summary>
    /// 内容的目标点
    /// </summary>
    float contentEndPosY;
    #endregion

    #region Base

    /// <summary>
    /// Caches children by fixed path names, so renaming any of them in the prefab makes these
    /// lookups fail at load. The shade is locked, and the four side masks are set not to pass UI
    /// clicks through.
    /// </summary>
    private void Awake()
    {
        touchInputController = Camera.main.GetComponent<TouchInputController>();
        selfRTran = gameObject.GetComponent<RectTransform>();
        shadeObj = transform.Find("shade").gameObject;
        shadeObj.GetComponent<NewGuideUIModel>().isLockArea = true;

        guideMaskParent = transform.Find("Mask").GetComponent<RectTransform>();
        upMask = guideMaskParent.Find("upMask").GetComponent<Image>();
        bottomMask = guideMaskParent.Find("bottomMask").GetComponent<Image>();
        centerMask = guideMaskParent.Find("centerMask").GetComponent<Image>();
        leftMask = guideMaskParent.Find("leftMask").GetComponent<Image>();
        rightMask = guideMaskParent.Find("rightMask").GetComponent<Image>();
        phoneRTran = guideMaskParent.Find("phoneMessage").GetComponent<RectTransform>();

        centerUIModel = centerMask.GetComponent<NewGuideUIModel>();
        upUIModel = upMask.GetComponent<NewGuideUIModel>();
        leftUIModel = leftMask.GetComponent<NewGuideUIModel>();
        rightUIModel = rightMask.GetComponent<NewGuideUIModel>();
        bottomUIModel = bottomMask.GetComponent<NewGuideUIModel>();
        phoneMessage = phoneRTran.GetComponent<NewGuidePhoneMessage>();

        bottomUIModel.isOpenUiClickPass = false;
        upUIModel.isOpenUiClickPass = false;
        leftUIModel.isOpenUiClickPass = false;
        rightUIModel.isOpenUiClickPass = false;

        centerMaskRTran = centerMask.rectTransform;
        upMaskRTran = upMask.rectTransform;
        leftMaskRTran = leftMask.rectTransform;
        rightMaskRTran = rightMask.rectTransform;
        bottomMaskRTran = bottomMask.rectTransform;


        contenMainRTran = transform.Find("tip/img").GetComponent<RectTransform>();
        contentText = contenMainRTran.Find("txt").GetComponent<Text>();
        obj_GuideNext = contenMainRTran.Find("obj_GuideNext").gameObject;
        headIcon = contenMainRTran.Find("img").GetComponent<Image>();
        contentCG = transform.Find("tip/img").GetComponent<CanvasGroup>();


        fingerRTran = guideMaskParent.Find("fingerimg").GetComponent<RectTransform>();
        fingerScaleRTran = guideMaskParent.Find("fingerOpen").GetComponent<RectTransform>();
        fingerNarrowRTran = guideMaskParent.Find("fingerNarrow").GetComponent<RectTransform>();
        fameRTran = guideMaskParent.Find("centerMask/fame").GetComponent<RectTransform>();
        blackScreen = guideMaskParent.Find("blackScreen").GetComponent<RectTransform>();


        // A tap on the center hole counts as a hit on the target; the four surrounding masks go
        // through Clicked_OtherArea, which can ignore them.
        centerUIModel.SetL_clickAction(Clicked_TargetArea);
        upUIModel.SetL_clickAction(Clicked_OtherArea);
        leftUIModel.SetL_clickAction(Clicked_OtherArea);
        rightUIModel.SetL_clickAction(Clicked_OtherArea);
        bottomUIModel.SetL_clickAction(Clicked_OtherArea);
    }

    /// <summary>
    /// InitMaskUi must set the anchors first, because Reset sizes the masks relative to those
    /// anchors through FollowCenter.
    /// </summary>
    private void Start()
    {
        InitMaskUi();
        Reset();
    }

    #endregion


    #region 对外方法


    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // Camera and canvas size are re-read on every Reset, so a Camera.main that has changed
        // since Awake is picked up here.
        guidCamera = Camera.main;
        screenWidth = NewGuideMgr.instance.guideUiWidth;
        screenHight = NewGuideMgr.instance.guideUiHight;
        mobileTouchCamera = guidCamera.GetComponent<MobileTouchCamera>();
        touchInputController = guidCamera.GetComponent<TouchInputController>();
        isHideBlack = true;
        shadeObj.Hide();
        guideMaskParent.Hide();
        ResetContent();
        // RestMaskUi calls FollowCenter, so screenWidth and screenHight must already be loaded
        // above.
        RestMaskUi();
    }
    /// <summary>
    /// 引导一个节点
    /// </summary>
    public void LoadNavNode(NewGuideNavData guideNavData, int naviId = 0, int dataID = 0)
    {
        // The shade is shown while the hole is being placed; each Show path hides it again when it
        // sets isStartNavNode, and Clicked drops taps until then.
        shadeObj.Show();
        isStartNavNode = false;
        obj_GuideNext.SetActive(guideNavData.isShowNextGuide);
        Debug.Log(naviId + "///" + dataID);
        // This one node pair keeps the overlay up after its click; see isHideBlack.
        if (naviId == 14 && dataID == 10)
        {
            isHideBlack = false;
        }
        // Reports the step as a path such as "3/2" for naviId 3 and dataID 2.
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("guideNode", naviId + "/" + dataID);
        // A step without a node is text-only: a dialog, an optional gesture finger, a phone
        // message or a black screen, all shown with a closed hole.
        if (guideNavData.nodeName == GuideNavNodeName.null_node)
        {
            ShowContent(guideNavData);
            LoadWordGuide(guideNavData);
            guideMaskParent.Show();
            return;
        }
        NewGuideNavNode guideNavNode = NewGuideNavNode.GetNavNode(guideNavData.nodeName);
        // A node that is missing or disabled does not show the overlay; the manager is told
        // through GuideError instead.
        if (guideNavNode != null && guideNavNode.enabled)
        {
            ShowContent(guideNavData);
            if (guideNavNode.guideType == NewGuideType.TouchGuide)
            {
                LoadTouchGuide(guideNavNode, guideNavData.isTouch, guideNavData.fingerPos, guideNavData.isHideYuan);
            }
            else
            {
                LoadUguiuide(guideNavNode, guideNavData.isTouch, guideNavData.fingerPos);
            }
            guideMaskParent.Show();
        }
        else
        {
            NewGuideMgr.instance.GuideError();
        }
    }

    /// <summary>
    /// 显示文字引导
    /// </summary>
    /// <param name="guideNavData"></param>
    private void LoadWordGuide(NewGuideNavData guideNavData)
    {
        // The three Show calls below each collapse the hole to zero size at the center, so the
        // masks cover the whole screen. Each also sets isStartNavNode, so the step accepts a tap
        // at once.
        centerUIModel.isLockArea = true;
        centerUIModel.isOpenUiClickPass = false;
        isTouchTargetAreaEnd = false;
        fingerRTran.Hide();

        ShowWordGuideArea(guideNavData.isNeedShowScaleFinger, guideNavData.isNeedShowNarrowFinger);
        ShowPhoneMessage(guideNavData.isNeedShowPhoneMessage);
        ShowBlackScreen(guideNavData.isShowBlackScreen);
    }

    /// <summary>
    /// 显示 Ugui 界面 教程
    /// </summary>
    /// <param name="isNeedTouch"></param>
    private void LoadUguiuide(NewGuideNavNode guideNavNode, bool isNeedTouch, NewGuideFingerPos fingerPos)
    {
        // When isNeedTouch is set, the center model gets isOpenUiClickPass and
        // isTouchTargetAreaEnd makes the surrounding masks ignore taps, so only the target area
        // can advance the step.
        centerUIModel.isLockArea = true;
        centerUIModel.isOpenUiClickPass = false;
        isTouchTargetAreaEnd = false;

        // The target's world position is its pivot point; ShowUguiGuideAreaAm shifts it to the
        // element's center before animating the hole there.
        ShowUguiGuideAreaAm(guideNavNode.targetRTran.position, guideNavNode.targetRTran.pivot, guideNavNode.targetRTran.rect.width, guideNavNode.targetRTran.rect.height, isNeedTouch, fingerPos);
        if (isNeedTouch)
        {
            //中心触屏区 接触后解锁拦截
            isTouchTargetAreaEnd = true;
            centerUIModel.isOpenUiClickPass = true;
        }
    }

    private void LoadTouchGuide(NewGuideNavNode guideNavNode, bool isNeedTouch, NewGuideFingerPos fingerPos, bool isHideYuan)
    {
        centerUIModel.isLockArea = true;
        //锁定摄像机
        centerUIModel.isOpenUiClickPass = false;
        isTouchTargetAreaEnd = false;
        //移动摄像机
        mobileTouchCamera.MoveCamTo(guideNavNode.targetTran.position + guideNavNode.guideAreaOffset);
        //转换实际屏幕宽高
        float realScreenWidth = guidCamera.orthographicSize * 2 * NewGuideMgr.instance.RealScreenRatio;
        float realScreenHeight = guidCamera.orthographicSize * 2;
        //获得目标参照UI的宽高
        float targetWidth = (guideNavNode.guideAreaSize.x / realScreenWidth) * NewGuideMgr.instance.guideUiWidth;
        float targetHight = (guideNavNode.guideAreaSize.y / realScreenHeight) * NewGuideMgr.instance.guideUiHight;
        // Runs as a coroutine, so the world-to-screen conversion waits for the end of the frame
        // instead of running right after MoveCamTo.
        StartCoroutine(ShowTouchGuideAreaAm(guideNavNode.targetTran.position + guideNavNode.guideAreaOffset, targetWidth, targetHight, isNeedTouch, fingerPos, isHideYuan));
        if (isNeedTouch)
        {
            //中心触屏区 接触后解锁拦截
            isTouchTargetAreaEnd = true;
            // For a touch step the center model unlocks click and area but keeps drag and pinch
            // locked; isTouchTargetAreaEnd stops the surrounding masks from advancing the step.
            centerUIModel.isLockDrag = true;
            centerUIModel.isLockPinch = true;
            centerUIModel.isLockClick = false;
            centerUIModel.isLockArea = false;
        }
    }

    /// <summary>
    /// ui中间区域 被点击操作
    /// </summary>
    private void Clicked_TargetArea()
    {
        Clicked();
    }

    /// <summary>
    /// Once a touch or UGUI step has opened its target, taps on the surrounding masks are ignored;
    /// otherwise any tap on the overlay advances the step.
    /// </summary>
    private void Clicked_OtherArea()
    {
        //拦截最后划出后点击区域
        if (isTouchTargetAreaEnd == false)
        {
            Clicked();
        }
    }

    /// <summary>
    /// Replaces any callbacks already set. RmL_clickedAction clears them, and OnDestroy calls it.
    /// </summary>
    public void SetL_clickedAction(System.Action _action)
    {
        clickedAction = _action;
    }
    public void AddL_clickedAction(System.Action _action)
    {
        // Removing first keeps a single copy when the same delegate is added twice; removing a
        // delegate that is not present changes nothing.
        clickedAction -= _action;
        clickedAction += _action;
    }
    public void RmL_clickedAction()
    {
        clickedAction = null;
    }

    /// <summary>
    /// clicked 操作
    /// </summary>
    private void Clicked()
    {
        // Drops taps while the hole is still animating, and after a step has already advanced,
        // since StepGuideUI clears this flag.
        if (isStartNavNode == false)
        {
            return;
        }
        // 执行 下一步 操作
        StepGuideUI();
    }


    /// <summary>
    /// 开始引导
    /// </summary>
    public void StartGuideUI()
    {
        guideMaskParent.Show();
        shadeObj.Show();
    }

    /// <summary>
    /// 下一步引导
    /// </summary>
    public void StepGuideUI()
    {
        // 如果到达动画结束播放的状态
        if (isHideBlack)
        {
            // With isHideBlack false, the hole, masks and dialog stay as they are and only the
            // callback runs.
            HideGuidArea();
            centerMaskRTran.gameObject.Hide();
            HideContent();
        }

        // Clearing the flag and relocking the center before the callback stops a second tap from
        // advancing again. If the callback loads the next node, that step sets the flag again.
        isStartNavNode = false;
        centerUIModel.isLockArea = true;

        clickedAction?.Invoke();
    }

    /// <summary>
    /// 结束引导
    /// </summary>
    public void EndGuideUI()
    {
        // Hides at once, with no animation; CloseContent also sets isHideBlack back to true.
        guideMaskParent.Hide();
        shadeObj.Hide();
        CloseContent();
    }

    #endregion


    #region 内置方法

    /// <summary>
    /// 初始化 uimodel
    /// </summary>
    private void InitMaskUi()
    {
        // 脚本自身全屏
        selfRTran.anchorMax = Vector2.one;
        // Stretching the root to its parent with a zero sizeDelta makes the overlay cover the full
        // screen.
        selfRTran.anchorMin = Vector2.zero;
        selfRTran.sizeDelta = Vector2.zero;

        // The hole is anchored at the middle, so its anchoredPosition is an offset from screen
        // center; FollowCenter relies on this.
        centerMaskRTran.anchorMax = Vector2.one * 0.5f;
        centerMaskRTran.anchorMin = Vector2.one * 0.5f;

        // The up and bottom masks stretch across the full width and grow inward from their edge
        // through sizeDelta.y. The left and right masks sit at the mid-height of their edge and
        // grow inward through sizeDelta.x.
        upMaskRTran.anchorMax = new Vector2(1, 1);
        upMaskRTran.anchorMin = new Vector2(0, 1);
        upMaskRTran.pivot = new Vector2(0.5f, 1);

        bottomMaskRTran.anchorMin = new Vector2(0, 0);
        bottomMaskRTran.anchorMax = new Vector2(1, 0);
        bottomMaskRTran.pivot = new Vector2(0.5f, 0);

        rightMaskRTran.anchorMin = new Vector2(1, 0.5f);
        rightMaskRTran.anchorMax = new Vector2(1, 0.5f);
        rightMaskRTran.pivot = new Vector2(1, 0.5f);

        leftMaskRTran.anchorMin = new Vector2(0, 0.5f);
        leftMaskRTran.anchorMax = new Vector2(0, 0.5f);
        leftMaskRTran.pivot = new Vector2(0, 0.5f);

        // The side masks must receive raycasts for their models to get the taps routed to
        // Clicked_OtherArea.
        upMask.raycastTarget = true;
        bottomMask.raycastTarget = true;
        rightMask.raycastTarget = true;
        leftMask.raycastTarget = true;

        upUIModel.isLockArea = true;
        leftUIModel.isLockArea = true;
        rightUIModel.isLockArea = true;
        bottomUIModel.isLockArea = true;
    }

    /// <summary> 重置遮罩引导 </summary>
    private void RestMaskUi()
    {
        // The hole is sized to the whole canvas, which FollowCenter turns into zero-size masks;
        // the hole, every pointer and every panel are hidden.
        centerMaskRTran.gameObject.Hide();
        centerMaskRTran.anchoredPosition = Vector2.zero;
        centerMaskRTran.sizeDelta = new Vector2(screenWidth, screenHight);
        fingerRTran.Hide();
        fingerScaleRTran.Hide();
        fingerNarrowRTran.Hide();
        phoneRTran.Hide();
        blackScreen.Hide();
        fameRTran.Hide();
        FollowCenter();
    }

    /// <summary> 显示 调整引导 </summary>
    private void ShowWordGuideArea(bool isNeedScale = false, bool isNeedNarrow = false)
    {
        // Killing the sequence first stops an unfinished hole animation from resizing the masks
        // after they are set here.
        if (guideSeq != null)
        {
            guideSeq.Kill();
        }
        float _width = 0;
        float _hight = 0;
        centerMaskRTran.anchoredPosition = Vector2.zero;
        // A zero-size hole at the center gives each mask half the canvas, for example 960 high on
        // a 1920 canvas, so the whole screen is covered.
        centerMaskRTran.sizeDelta = new Vector2(_width, _hight);
        FollowCenter();

        // The scale finger takes precedence when both flags are set.
        if (isNeedScale)
        {
            fingerScaleRTran.Show();
        }
        else if (isNeedNarrow)
        {
            fingerNarrowRTran.Show();
        }
        shadeObj.Hide();
        isStartNavNode = true;
    }

    /// <summary> 显示 四格信息 </summary>
    private void ShowPhoneMessage(bool isNeedShow = false)
    {
        if (guideSeq != null)
        {
            guideSeq.Kill();
        }
        float _width = 0;
        float _hight = 0;
        centerMaskRTran.anchoredPosition = Vector2.zero;
        centerMaskRTran.sizeDelta = new Vector2(_width, _hight);
        FollowCenter();

        if (isNeedShow)
        {
            phoneRTran.Show();
            // Showing the phone message clears isHideBlack, so the overlay stays up after the next
            // tap.
            phoneMessage.StartPlayAnim();
            isHideBlack = false;
        }
        shadeObj.Hide();
        isStartNavNode = true;
    }

    /// <summary> 显示 黑屏 </summary>
    private void ShowBlackScreen(bool showBlackScreen = false)
    {
        if (guideSeq != null)
        {
            guideSeq.Kill();
        }
        float _width = 0;
        float _hight = 0;
        centerMaskRTran.anchoredPosition = Vector2.zero;
        centerMaskRTran.sizeDelta = new Vector2(_width, _hight);
        FollowCenter();

        if (showBlackScreen)
        {
            phoneRTran.Hide();
            blackScreen.Show();
           
            // After 0.5 s, the flag is stored in the local NewGuideDataAsset and the level's
            // finish and settlement button actions run. This happens only if the flag was not
            // already saved; later black screens skip it.
            HCUtils.TimeTween(0.5f, null, () => {
                if(MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isShowBlackScreen) { return; }
                MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isShowBlackScreen = true;
                MonoSingleton<LevelSceneMananger>.Instance.PreFinishGame();
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetSettlementResultTC_YJTc().Z_BtnClick_Get();
            });
        }
        shadeObj.Hide();
        isStartNavNode = true;
    }

    /// <summary> 显示 触屏 引导 </summary>
    IEnumerator ShowTouchGuideArea(Vector2 _pos, float _width, float _hight, bool isNeedTouch = false)
    {
        // Same placement as ShowTouchGuideAreaAm, but the hole snaps into place with no tween and
        // the finger goes to the hole's lower right corner.
        yield return new WaitForEndOfFrame();
        if (guideSeq != null)
        {
            guideSeq.Kill();
        }
        // Converts the world point to screen pixels and then into guideMaskParent's local space,
        // overwriting _pos.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(guideMaskParent, guidCamera.WorldToScreenPoint(_pos), guidCamera, out _pos);
        if (isNeedTouch)
        {
            fingerRTran.anchoredPosition = _pos + new Vector2(_width, -_hight) * 0.5f;
            fingerRTran.Show();
        }
        else
        {
            fingerRTran.Hide();
        }
        centerMaskRTran.anchoredPosition = _pos;
        centerMaskRTran.sizeDelta = new Vector2(_width, _hight);
        FollowCenter();
        shadeObj.Hide();
        isStartNavNode = true;
    }

    /// <summary> 显示触屏引导物体 </summary>
    IEnumerator ShowTouchGuideAreaAm(Vector2 _pos, float _width, float _hight, bool isNeedTouch = false, NewGuideFingerPos fingerPos = NewGuideFingerPos.Buttom, bool isHideYuan = false)
    {
        yield return new WaitForEndOfFrame();
        if (guideSeq != null)
        {
            guideSeq.Kill();
        }

        // The circular frame is shown unless isHideYuan is set.
        fameRTran.gameObject.SetActive(!isHideYuan);

        RectTransformUtility.ScreenPointToLocalPointInRectangle(guideMaskParent, guidCamera.WorldToScreenPoint(_pos), guidCamera, out _pos);
        guideSeq = DOTween.Sequence();
        centerMaskRTran.gameObject.Show();

        // Position and size tween together over 0.2 s, and FollowCenter runs on every update so
        // the masks follow the moving hole.
        guideSeq.Insert(0, centerMaskRTran.DOAnchorPos(_pos, 0.2f));
        guideSeq.Insert(0, centerMaskRTran.DOSizeDelta(new Vector2(_width, _hight), 0.2f).OnUpdate(FollowCenter));
        guideSeq.OnComplete(() =>
        {
          
            if (isNeedTouch)
            {
                
                // The mirror is reset first because only Left flips it.
                fingerRTran.localScale = Vector3.one;
                // Worked example for a 200 by 100 hole at (0, 0): Top turns 90 degrees and sits at
                // (100, 100); Buttom turns -90 and sits at (-115, -100); Left is mirrored at
                // (-180, -15); Right sits at (180, -15).
                switch (fingerPos)
                {
                    case NewGuideFingerPos.Top:
                        fingerRTran.eulerAngles = Vector3.forward * 90;
                        fingerRTran.anchoredPosition = _pos + new Vector2(_width, -_hight) * 0.5f + new Vector2(0, fingerOffset_TB);
                        break;
                    case NewGuideFingerPos.Buttom:
                        fingerRTran.eulerAngles = Vector3.forward * -90;
                        fingerRTran.anchoredPosition = _pos + new Vector2(-_width, _hight) * 0.5f - new Vector2(15, fingerOffset_TB);
                        break;
                    case NewGuideFingerPos.Left:
                        fingerRTran.localScale = new Vector3(-1, 1, 1);
                        fingerRTran.eulerAngles = Vector3.zero;
                        fingerRTran.anchoredPosition = _pos - new Vector2(_width, 0) * 0.5f - new Vector2(fingerOffset_LR, 15);
                        break;
                    case NewGuideFingerPos.Right:
                        fingerRTran.eulerAngles = Vector3.zero;
                        fingerRTran.anchoredPosition = _pos + new Vector2(_width, 0) * 0.5f + new Vector2(fingerOffset_LR, -15);
                        break;
                }
                fingerRTran.Show();
            }
            else
            {
                fingerRTran.Hide();
            }
            // Writes the end values again and re-runs FollowCenter before the step opens for taps.
            centerMaskRTran.anchoredPosition = _pos;
            centerMaskRTran.sizeDelta = new Vector2(_width, _hight);
            FollowCenter();
            shadeObj.Hide();
            Debug.Log("shadefalse");
            isStartNavNode = true;
        });


    }

    /// <summary> 显示 开始Ugui 引导 </summary>
    private void ShowUguiGuideArea(Vector2 _pos, Vector2 pivot, float _width, float _hight, bool isNeedTouch = false)
    {
        // Non-animated form; the finger goes to the lower right corner of the hole.
        if (guideSeq != null)
        {
            guideSeq.Kill();
        }
        RectTransformUtility.ScreenPointToLocalPointInRectangle(guideMaskParent, guidCamera.WorldToScreenPoint(_pos), guidCamera, out _pos);
        if (isNeedTouch)
        {
            // The pivot term moves the position from the pivot to the element's center. For
            // example, a 200 by 100 element with pivot (0, 1) gets (100, -50), taking its top-left
            // point to its center, where the center-anchored hole must sit.
            fingerRTran.anchoredPosition = _pos + new Vector2((0.5f - pivot.x) * _width, (0.5f - pivot.y) * _hight) + new Vector2(_width, -_hight) * 0.5f;
            fingerRTran.Show();
        }
        else
        {
            fingerRTran.Hide();
        }
        centerMaskRTran.anchoredPosition = _pos + new Vector2((0.5f - pivot.x) * _width, (0.5f - pivot.y) * _hight);
        centerMaskRTran.sizeDelta = new Vector2(_width, _hight);
        FollowCenter();
        shadeObj.Hide();
        isStartNavNode = true;
    }
    /// <summary> 显示 开始Ugui 引导 </summary>
    private void ShowUguiGuideAreaAm(Vector2 _pos, Vector2 pivot, float _width, float _hight, bool isNeedTouch = false, NewGuideFingerPos fingerPos = NewGuideFingerPos.Top)
    {
        if (guideSeq != null)
        {
            guideSeq.Kill();
        }
        RectTransformUtility.ScreenPointToLocalPointInRectangle(guideMaskParent, guidCamera.WorldToScreenPoint(_pos), guidCamera, out _pos);
        centerMaskRTran.gameObject.Show();
        guideSeq = DOTween.Sequence();
        guideSeq.Insert(0, centerMaskRTran.DOAnchorPos(_pos + new Vector2((0.5f - pivot.x) * _width, (0.5f - pivot.y) * _hight), 0.2f));
        guideSeq.Insert(0, centerMaskRTran.DOSizeDelta(new Vector2(_width, _hight), 0.2f).OnUpdate(FollowCenter));
        // The circular frame is hidden for UGUI steps.
        fameRTran.Hide();
        guideSeq.OnComplete(() =>
        {
            
            if (isNeedTouch)
            {
                fingerRTran.localScale = Vector3.one;
                switch (fingerPos)
                {
                    case NewGuideFingerPos.Top:
                        // Unlike the touch variant, Top and Buttom here are measured from the
                        // hole's mid-height. For a 200 by 100 hole at the origin, Top sits at
                        // (100, 150) and Buttom at (-100, -150).
                        fingerRTran.anchoredPosition = _pos + new Vector2((0.5f - pivot.x) * _width, (0.5f - pivot.y) * _hight) + new Vector2(_width, 0) * 0.5f + new Vector2(0, fingerOffset_TB);
                        fingerRTran.eulerAngles = Vector3.forward * 90;
                        break;
                    case NewGuideFingerPos.Buttom:
                        fingerRTran.eulerAngles = Vector3.forward * -90;
                        fingerRTran.anchoredPosition = _pos + new Vector2((0.5f - pivot.x) * _width, (0.5f - pivot.y) * _hight) - new Vector2(_width, 0) * 0.5f - new Vector2(0, fingerOffset_TB);
                        break;
                    case NewGuideFingerPos.Left:
                        fingerRTran.eulerAngles = Vector3.zero;
                        fingerRTran.localScale = new Vector3(-1, 1, 1);
                        fingerRTran.anchoredPosition = _pos + new Vector2((0.5f - pivot.x) * _width, (0.5f - pivot.y) * _hight) - new Vector2(_width, 0) * 0.5f - new Vector2(fingerOffset_LR, 15);
                        break;
                    case NewGuideFingerPos.Right:
                        fingerRTran.eulerAngles = Vector3.zero;
                        fingerRTran.anchoredPosition = _pos + new Vector2((0.5f - pivot.x) * _width, (0.5f - pivot.y) * _hight) + new Vector2(_width, 0) * 0.5f + new Vector2(fingerOffset_LR, -15);
                        break;
                }
                fingerRTran.Show();
            }
            else
            {
                fingerRTran.Hide();
            }
            centerMaskRTran.anchoredPosition = _pos + new Vector2((0.5f - pivot.x) * _width, (0.5f - pivot.y) * _hight);
            centerMaskRTran.sizeDelta = new Vector2(_width, _hight);
            FollowCenter();
            shadeObj.Hide();
            isStartNavNode = true;
        });
    }

    /// <summary> 隐藏 引导 </summary>
    private void HideGuidArea()
    {
        // Opens the hole to the whole canvas so the masks shrink to zero, and shows the shade in
        // their place.
        if (guideSeq != null)
        {
            guideSeq.Kill();
        }
        shadeObj.Show();
        centerMaskRTran.anchoredPosition = Vector2.zero;
        centerMaskRTran.sizeDelta = new Vector2(screenWidth, screenHight);
        FollowCenter();
        fingerRTran.Hide();
        fingerScaleRTran.Hide();
        fingerNarrowRTran.Hide();
    }

    /// <summary> 隐藏 动画 </summary>
    private void HideGuidAreaAm()
    {
        // Animated form of HideGuidArea. FollowCenter runs only when the size tween completes, so
        // the masks keep their old sizes during the 0.2 s.
        if (guideSeq != null)
        {
            guideSeq.Kill();
        }
        shadeObj.Show();
        fingerRTran.Hide();
        fingerScaleRTran.Hide();
        fingerNarrowRTran.Hide();
        guideSeq = DOTween.Sequence();
        guideSeq.Insert(0, centerMaskRTran.DOAnchorPos(Vector2.zero, 0.2f));
        guideSeq.Insert(0, centerMaskRTran.DOSizeDelta(new Vector2(screenWidth, screenHight), 0.2f).OnComplete(FollowCenter));
    }

    /// <summary> 随着中间mask移动 遮罩尺寸 </summary>
    void FollowCenter()
    {
        // Worked example on a 1080 by 1920 canvas, with the hole at (100, 200) and size (300,
        // 400): up is 960-200-200 = 560 high, bottom is 960+200-200 = 960, right is 540-100-150 =
        // 290 wide, and left is 540+100-150 = 490.
        upMaskRTran.anchoredPosition = Vector2.zero;
        upMaskRTran.sizeDelta = new Vector2(0, screenHight * 0.5f - centerMaskRTran.anchoredPosition.y - centerMaskRTran.sizeDelta.y * 0.5f);

        bottomMaskRTran.anchoredPosition = Vector2.zero;
        bottomMaskRTran.sizeDelta = new Vector2(0, screenHight * 0.5f + centerMaskRTran.anchoredPosition.y - centerMaskRTran.sizeDelta.y * 0.5f);

        // The left and right masks span only the hole's height at its y, leaving the full-width
        // rows above and below it to the up and bottom masks.
        rightMaskRTran.anchoredPosition = new Vector2(0, centerMaskRTran.anchoredPosition.y);
        rightMaskRTran.sizeDelta = new Vector2(screenWidth * 0.5f - centerMaskRTran.anchoredPosition.x - centerMaskRTran.sizeDelta.x * 0.5f, centerMaskRTran.sizeDelta.y);

        leftMaskRTran.anchoredPosition = new Vector2(0, centerMaskRTran.anchoredPosition.y);
        leftMaskRTran.sizeDelta = new Vector2(screenWidth * 0.5f + centerMaskRTran.anchoredPosition.x - centerMaskRTran.sizeDelta.x * 0.5f, centerMaskRTran.sizeDelta.y);
    }

    /// <summary> 重置 头像上面 对话框出场状态 </summary>
    private void ResetContent()
    {
        if (contentTween != null)
        {
            contentTween.Kill();
        }
        // Parks the dialog 200 units below its anchor so ShowContent can slide it up.
        contenMainRTran.anchoredPosition = Vector2.up * -200;
        contentText.text = "";
        contenMainRTran.Hide();
    }
    /// <summary> 显示 对话框 </summary>
    private void ShowContent(NewGuideNavData data)
    {
        if (contentTween != null)
        {
            contentTween.Kill();
        }

        if (contentCgTween != null)
        {
            contentCgTween.Kill();
        }
        // The target height is a fraction of the canvas height; for example, 0.25 of 1920 gives
        // 480.
        contentEndPosY = NewGuideMgr.instance.guideUiHight * data.newGuideContentPos;
        // Empty text fades the dialog out instead of showing it. Non-empty text needs headIcons to
        // hold an entry at iconIdx.
        if (data.contentStr == "" || data.contentStr.Length == 0)
        {
            HideContent();
            return;
        }
        contentText.text = data.contentStr;
        contenMainRTran.Show();
        headIcon.sprite = headIcons[data.iconIdx];
        // The fade and the slide both take 0.2 s and start from wherever the dialog currently is.
        contentCgTween = contentCG.DOFade(1, 0.2f);
        contentTween = contenMainRTran.DOAnchorPosY(contentEndPosY, 0.2f);
    }

    /// <summary> 对话框消失的动画 </summary>
    private void CloseContent()
    {
        if (contentTween != null)
        {
            contentTween.Kill();
        }
        if (contentCgTween != null)
        {
            contentCgTween.Kill();
        }
        // Closes at once and leaves the dialog in the parked state ResetContent uses; alpha 0
        // makes the next ShowContent fade in from nothing.
        contenMainRTran.Hide();
        contenMainRTran.anchoredPosition = Vector2.up * -200;
        contentCG.alpha = 0;
        isHideBlack = true;

    }

    /// <summary> 隐藏 动画 </summary>
    private void HideContent()
    {
        if (contentCgTween != null)
        {
            contentCgTween.Kill();
        }
        if (contentTween != null)
        {
            contentTween.Kill();
        }
        // Only fades the dialog; the dialog object stays active at its current position.
        contentCgTween = contentCG.DOFade(0, 0.3f);
    }

    private void OnDestroy()
    {
        // Clears the step callbacks when the overlay is destroyed.
        RmL_clickedAction();
    }
    #endregion
}
