/*
 * Runs the new-player guide as one persistent manager. StartGuide finds a nav by id in
 * NewGuideData, rewinds it and starts StepGuide, which waits the step's delay and has NewGuideUI
 * load the step. CompliteStepGuide is handed to the UI as its click action. It advances the nav
 * and runs the next step, or ends the guide and fires the stored callback after the last one.
 * Before each delay, CheckIsTriggerLastGuide applies scene actions chosen by nav id and step
 * index.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NewGuideMgr : MonoBehaviour
{
    #region Singleton

    public static NewGuideMgr instance;

    public void Awake()
    {
        // The first instance becomes the singleton. On a later one, Destroy(this) removes only the
        // component, at the end of the frame, so the lookups below still run for it.
        if (instance == null)
        {
            instance = this;
            // Keeps the GameObject across scene loads, so the singleton survives level changes.
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this);
        }

        // Needs a Guide/guideUI child with NewGuideUI, a GuideData child with NewGuideData, and a
        // Canvas and RectTransform here; a missing child makes Find return null and this throws.
        guideUi = transform.Find("Guide/guideUI").GetComponent<NewGuideUI>();
        guideData = transform.Find("GuideData").GetComponent<NewGuideData>();
        guideUiCanvasRTran = GetComponent<RectTransform>();
        guideCanvas = GetComponent<Canvas>();
    }

    #endregion

    private void Start()
    {
        ReSet();
    }


    [HideInInspector]
    public float RealScreenWidth = 720;

    [HideInInspector]
    public float RealScreenHight = 1280;

    [HideInInspector]
    public float RealScreenRatio = 1;
    //导航信息响应引用
    [HideInInspector]
    public NewGuideUI guideUi;
    [HideInInspector]
    public NewGuideData guideData;
    [HideInInspector]
    public Canvas guideCanvas;
    [HideInInspector]
    public RectTransform guideUiCanvasRTran;
    [HideInInspector]
    public float guideUiWidth;
    [HideInInspector]
    public float guideUiHight;

    /// <summary>
    /// Rebinds the canvas to whichever camera is tagged main at call time and refreshes the size
    /// caches; runs at Start and on every StartGuide.
    /// </summary>
    public void ReSet()
    {
        guideCanvas.worldCamera = Camera.main;
        guideCanvas.sortingLayerName = "NewGuide";
        guideCanvas.planeDistance = 3;
        RealScreenHight = Screen.height;
        RealScreenWidth = Screen.width;

        RealScreenRatio = RealScreenWidth / RealScreenHight;

        guideUiWidth = guideUiCanvasRTran.sizeDelta.x;
        guideUiHight = guideUiCanvasRTran.sizeDelta.y;

        guideUi.Reset();
        guideUi.SetL_clickedAction(CompliteStepGuide);
    }

   //导航目标
    NewGuideNav nowNav;
    System.Action callBack; //完成引导时的回调

    public void StartGuide(int navId, System.Action _callBack = null)
    {
        HCUtils.DLog(navId);

        // Set before the id check, so an unknown id still replaces any earlier callback, and the
        // new one does not fire on that return.
        callBack = _callBack;
        if (!guideData.NavDic.ContainsKey(navId))
        {
            HCUtils.DLog("nav is null");
            return;
        }

        // Each start begins again at the nav's first step.
        nowNav = guideData.NavDic[navId];
        nowNav.Init();
        ReSet();
        StartCoroutine(StepGuide());
    }

    public void CompliteStepGuide()
    {
        // nowNav is null before any start and after GuideError; both cases go straight to
        // EndGuide.
        if (nowNav == null)
        {
            EndGuide();
            return;
        }
        // MoveNext is false on the last step: with 5 steps at index 4 the guide ends here instead
        // of showing a sixth.
        if (!nowNav.MoveNext())
        {
            EndGuide();
            return;
        }
        StartCoroutine(StepGuide());

    }

    public IEnumerator StepGuide()
    {
        // GetNavData indexes the list directly, so an empty list throws; this check catches a null
        // entry.
        NewGuideNavData data = nowNav.GetNavData();
        if (data == null)
        {
            GuideError();
            yield break;
        }
        // Runs before the wait, so these actions happen delayTime seconds before the step's UI
        // loads.
        CheckIsTriggerLastGuide();
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the step never loads.
        yield return new WaitForSeconds(data.delayTime);
        guideUi.LoadNavNode(data, nowNav.navId, nowNav.GetNavaDataIndex());
    }

    public void EndGuide()
    {
        // Neither callBack nor nowNav is cleared, so another CompliteStepGuide call repeats this
        // path and fires the callback again.
        if (callBack != null)
        {
            callBack();
        }
        guideUi.EndGuideUI();
    }

    public void GuideError()
    {
        Debug.Log("guideError");
        guideUi.EndGuideUI();
        // Clearing nowNav sends the next CompliteStepGuide to EndGuide, which still fires a stored
        // callback.
        nowNav = null;
    }

    private void CheckIsTriggerLastGuide()
    {
        // Branches cast the level scene manager to the type their scene uses; as gives null
        // elsewhere, and calls on it then throw.
        if (nowNav.navId == 0)
        {
            var mananger = MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide;
            if (nowNav.GetNavaDataIndex() == 2)
            {
                mananger.ShowThinkObject();
            }
        }
        else if (nowNav.navId == 2)
        {
            // At step 6 of nav 2, the lock object of the 神域 city module is given the
            // HALL_CHOOSE_SY name and registered as a guide node under it.
            if (nowNav.GetNavaDataIndex() == 6)
            {
                var levelMoudleServices = MonoSingleton<HallRoomService>.Instance._ChooseLevelsService.GetLevelMoudleServices;
                for (int i = 0; i < levelMoudleServices.Count; i++)
                {
                    var moduleService = levelMoudleServices[i];
                    if (moduleService._cityID == (int) LevelArchiveCity.神域)
                    {
                        // A lock object without NewGuideNavNode gives null here; the exception is
                        // swallowed, so the step still runs.
                        try
                        {
                            var navNode = moduleService._lockObj.GetComponent<NewGuideNavNode>();
                            navNode.guideName = GuideNavNodeName.HALL_CHOOSE_SY;
                            NewGuideNavNode.AddNavNodeInDic(navNode.guideName, navNode);
                        }
                        catch 
                        {

                        }
                    }
                }
            }
        }
        else if (nowNav.navId == 10)
        {
            var mananger = MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH;
            
            int idx = nowNav.GetNavaDataIndex();
            switch (idx)
            {
                case 5:
                    mananger.ty_issueTask.HideChat();
                    break;
                case 7:
                    if (!mananger.isOpenTC_1)
                    {
                        mananger.Click_OpenGamePanel(1);
                    }
                    break;
                case 13:
                    mananger.IsOpenHoeClick(false);
                    break;
                case 14:
                    if (!mananger.isOpenTC_0)
                    {
                        mananger.Click_OpenGamePanel(0);    
                    }
                    break;
                case 15:
                    mananger.IsOpenHoeClick(true);
                    break;
                // Indexes 16 to 18 match but do nothing, as any unlisted index does.
                case 16:
                case 17:
                case 18:
                    break;
                case 19:
                    Camera.main.GetComponent<MobileTouchCamera>()
                        .ScaleCameTo(0.2f, 0.02f);
                    break;
                case 20:
                    mananger.ty_issueTask.TaskGot();
                    mananger.ty_issueTask.triggerEle.TaskFinish();
                    break;
            }
        }
        else if (nowNav.navId == 11)
        {
            var mananger = MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH;
            
            int idx = nowNav.GetNavaDataIndex();
            switch (idx)
            {
                case 7:
                    Camera.main.GetComponent<MobileTouchCamera>()
                        .ScaleCameTo(1.0f, 0.2f);
                    break;
                case 10:
                    if (!mananger.isOpenTC_2)
                    {
                        mananger.Click_OpenGamePanel(2);
                    }
                    break;
            }
        }
        else if (nowNav.navId == 13)
        {
            var mananger = MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH;

            int idx = nowNav.GetNavaDataIndex();
            switch (idx)
            {
                // Steps 8 and 10 to 15 pass 0 to 6 in order; step 9 has no case, so step n from 10
                // passes n minus 9, e.g. 12 passes 3.
                case 8:
                    mananger.CollectGuideSpecial(0);
                    break;
                case 10:
                    mananger.CollectGuideSpecial(1);
                    break;
                case 11:
                    mananger.CollectGuideSpecial(2);
                    break;
                case 12:
                    mananger.CollectGuideSpecial(3);
                    break;
                case 13:
                    mananger.CollectGuideSpecial(4);
                    break;
                case 14:
                    mananger.CollectGuideSpecial(5);
                    break;
                case 15:
                    mananger.CollectGuideSpecial(6);
                    break;
            }
        }
        else if (nowNav.navId == 14)
        {
            var mananger = MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH;
            int idx = nowNav.GetNavaDataIndex();
            switch (idx)
            {
                case 1:
                    // Triggers the task before InitAllTask runs on the task manager.
                    mananger.sj_issueTask.ClickTriggerTask();
                    mananger.aTMananger_DH.InitAllTask();
                    break;
                case 2:
                    mananger.sj_issueTask.HideChat();
                    break;
                case 3:
                    mananger.ftpp_issueTask.LimitTriggerShowStr();
                    break;
                case 4:
                    mananger.ftpp_issueTask.HideChat();
                    break;
            }
        }
        else if (nowNav.navId == 17)
        {
            int idx = nowNav.GetNavaDataIndex();
            switch (idx)
            {
                case 3:
                    Camera.main.GetComponent<MobileTouchCamera>()
                        .ScaleCameTo(0.2f, 0.02f);
                    break;
            }
        }else if (nowNav.navId == 24)
        {
            var mananger = MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide;
            int idx = nowNav.GetNavaDataIndex();
            switch (idx)
            {
                case 1:
                    mananger.ShowGoDHButton();
                    break;
            }
        }
    }
}
