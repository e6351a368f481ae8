/*
 * Runs a two-choice pouring minigame. The player opens the kettle and picks the left or right
 * spout, and a hidden roll made when the panel opens decides whether that side grows the red
 * lotus. A win records the chosen side under the "Lotus" key of the first level's saved JSON and
 * completes the shared task. A loss offers a retry or a manual task failure. When achievement 13
 * is finished, opening the panel reads that record back to show the earlier lotus, and skipping
 * through a rewarded ad always takes the right-hand win.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using MiniJSON;

public class TC_Game2_L1_BELVEVO : BaseGamePanel
{
    [Space(20)]
    int tempInt;
    public Button right;
    public Button left;
    public Button kettle;
    /// <summary>
    /// Kettle sprite captured by ClickKettle before it swaps in openKettle; the pour callbacks put
    /// it back.
    /// </summary>
    Sprite startKettle;
    public Sprite openKettle;
    public CanvasGroup rightKettle;
    public CanvasGroup leftKettle;
    public Image leftLotus;
    public Image rightLotus;
    public Sprite whiteSpr;
    public Sprite redSpr;

    public AT_IssueTask_RCZB_BELVEVO aT_IssueTask_RCZB_BELVEVO;
    public AT_ClickDoor13_BELVEVO aT_ClickDoor13_BELVEVO;
    public ATBaseMananger aTBaseMananger;

    public Button skipButton;

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        // Random.Range with int bounds excludes the max, so the roll is 0..5 and each side wins on
        // three of the six values, an even chance.
        tempInt = UnityEngine.Random.Range(0, 6);
        // The saved lotus is shown only once achievement 13 is done. The first recorded side
        // decides it, since InitAndSendJson appends later sides behind it.
        if (aTBaseMananger.isAcieveFinish[13])
        {
            var list = GetJson();
            if (list == null) return;
            switch (list[0])
            {
                case ("Right"):
                    // A zero-duration DOFade sets the alpha at once.
                    rightLotus.DOFade(1, 0);
                    break;
                case ("Left"):
                    leftLotus.DOFade(1, 0);
                    break;
            }
        }

        if (aT_IssueTask_RCZB_BELVEVO.isTrigger[0])
        {
            // The skip button appears only once task trigger 0 is set, after a short delay.
            HCUtils.TimeTween(0.35f, null, () => { skipButton.gameObject.Show(); });
        }

    }


    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void CloseWindow()
    {
        if (obj_Close != null)
        {
            obj_Close.Hide();
        }

        main.transform.DOScale(0, 0.35f).SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                zhezhao.Hide();
                main.Hide();
                closeAc?.Invoke();
                LevelSceneMananger.Instance.CloseGamePanel();
                // Written only after the close tween finishes; this panel stores 1, and the
                // sibling panels store 2 and 3.
                aT_ClickDoor13_BELVEVO.openIndex = 1;
            });

        if (skipButton.gameObject.activeSelf)
        { skipButton.gameObject.Hide(); }
    }



    public void ActiveKettle()
    {
        kettle.transform.SetLocalPositionZ(-5);
        kettle.enabled = true;
    }

    /// <summary>
    /// Must run before ClickRight or ClickLeft, because it saves the closed-kettle sprite that
    /// their final callback restores; it then fades both spout buttons in.
    /// </summary>
    public void ClickKettle()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        startKettle = kettle.image.sprite;
        kettle.image.sprite = openKettle;
        left.gameObject.Show();
        right.gameObject.Show();
        left.image.DOFade(1, 0.5f);
        right.image.DOFade(1, 0.5f);
    }

    public void ClickRight()
    {
        if (skipButton.gameObject.activeSelf)
        { skipButton.gameObject.Hide(); }
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        // All three buttons are disabled so that no second pour can start while this one plays
        // out.
        kettle.enabled = false;
        right.enabled = false;
        left.enabled = false;
        kettle.image.DOFade(0, 0.5f);
        // Only the right fade's completion hides both spouts; the left fade runs alongside for the
        // same 0.5 s.
        right.image.DOFade(0, 0.5f).OnComplete(() =>
        {
            right.gameObject.Hide();
            left.gameObject.Hide();
        });
        left.image.DOFade(0, 0.5f);

        // The first callback fades in the pouring-right art; the last one restores the kettle and
        // resolves the roll.
        HCUtils.TimeTween(3f, () =>
        {
            rightKettle.DOFade(1, 0.5f);
        }, () =>
        {
            kettle.image.sprite = startKettle;
            kettle.image.DOFade(1, 0.5f);
            rightKettle.DOFade(0, 0.5f);
            // Win on 0-2: the close button is hidden, "Right" is saved and the task completes.
            // Example: roll 1 wins here, while roll 4 shows the white lotus instead.
            if (tempInt < 3)
            {
                obj_Close.Hide();
                InitAndSendJson("Right");
                aT_IssueTask_RCZB_BELVEVO.CompleteTask(Vector3.zero);
            }
            else
            {
                rightLotus.sprite = whiteSpr;
                HCUtils.TimeTween(1, null, () =>
                {
                    LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "下次一定能开出红色荷花！");
                    }, "没有浇出需要的红色荷花……");
                });
                // Setting 6 makes a right retry fail again and a left retry win, since 6 is at
                // least 3.
                tempInt = 6;
            }
            // Runs for both outcomes, so whichever sprite is set by then (white on a loss) is what
            // fades in.
            rightLotus.DOFade(1, 0.5f);
        });
    }

    public void ClickLeft()
    {
        if (skipButton.gameObject.activeSelf)
        { skipButton.gameObject.Hide(); }
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        kettle.enabled = false;
        right.enabled = false;
        left.enabled = false;
        kettle.image.DOFade(0, 0.5f);
        left.image.DOFade(0, 0.5f).OnComplete(() =>
        {
            left.gameObject.Hide();
            right.gameObject.Hide();
        });
        right.image.DOFade(0, 0.5f);

        HCUtils.TimeTween(3f, () =>
        {
            leftKettle.DOFade(1, 0.7f);
        }, () =>
        {
            kettle.image.sprite = startKettle;
            kettle.image.DOFade(1, 0.5f);
            leftKettle.DOFade(0, 0.5f);
            // Mirror of ClickRight: 3-5 win on the left. On a loss the roll becomes 0, which makes
            // a left retry lose and a right retry win.
            if (tempInt >= 3)
            {
                obj_Close.Hide();
                InitAndSendJson("Left");
                aT_IssueTask_RCZB_BELVEVO.CompleteTask(Vector3.zero);
            }
            else
            {
                leftLotus.sprite = whiteSpr;
                HCUtils.TimeTween(1, null, () =>
                {
                    LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "下次一定能开出红色荷花！");
                    }, "");
                });
                tempInt = 0;
            }
            leftLotus.DOFade(1, 0.5f);
        });
    }

    /// <summary>
    /// Retry re-enables the kettle and spouts but keeps the roll the failure left, so the other
    /// side now wins.
    /// </summary>
    void GameAgain()
    {
        kettle.enabled = true;
        right.enabled = true;
        left.enabled = true;
        skipButton.gameObject.Show();
    }

    /// <summary>
    /// Declining the retry reports the task as manually failed.
    /// </summary>
    void CloseGame()
    {
        aT_IssueTask_RCZB_BELVEVO.TaskManualFail();
    }

    /// <summary>
    /// Merges a side into the saved Lotus list while keeping every other key of the first level's
    /// LevelInfo JSON. Example: stored {"Lotus":["Left"]} with "Right" becomes
    /// {"Lotus":["Left","Right"]}, and passing "Left" again leaves it unchanged.
    /// </summary>
    void InitAndSendJson(string str = null)
    {
        var localSaveStruct = DataManager.Instance.localSaveStruct;
        var data = localSaveStruct.LevelDataAsset._AllLevelDatas;
        var message = data[0].LevelInfo;

        Dictionary<string, object> newList = new Dictionary<string, object>();
        List<string> oldList = new List<string>();
        // Stored entries are read only when there is text; with empty LevelInfo the result is just
        // {"Lotus":[str]}.
        if (!string.IsNullOrEmpty(message))
        { //判空
            var dic = Json.Deserialize(message) as IDictionary;
            foreach (var item in dic.Keys)
            {
                newList.Add((string)item, dic[item]);
            }
            var tempList = GetJson();
            if (tempList != null)
            {
                for (int i = 0; i < tempList.Count; i++)
                {
                    oldList.Add((string)tempList[i]);
                }
            }
            ;
        }
        if (!oldList.Contains(str))
        {
            oldList.Add(str);
        }
        if (newList.ContainsKey("Lotus"))
        {
            newList["Lotus"] = oldList;
        }
        else
        {
            newList.Add("Lotus", oldList);
        }
        // The merged JSON replaces the old string in the in-memory save structure.
        localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = Json.Serialize(newList);
    }

    /// <summary>
    /// Returns null when the first level has no saved info; otherwise it returns the Lotus entry as
    /// extracted by HCUtils.DicToList.
    /// </summary>
    IList GetJson()
    {
        var localSaveStruct = DataManager.Instance.localSaveStruct;
        var data = localSaveStruct.LevelDataAsset._AllLevelDatas;
        var message = data[0].LevelInfo;
        if (string.IsNullOrEmpty(message)) return null;
        return HCUtils.DicToList(Json.Deserialize(message) as IDictionary, "Lotus"); ;
    }

    /// <summary>
    /// Hands off to a neighbouring panel. It resets the task's finish element (hidden, click
    /// rebound to TaskGot, z -5), resets a trigger chat, closes this panel and opens the target
    /// panel after 0.5 s.
    /// </summary>
    public void Z_MoveLevel(int index)
    {
        aT_IssueTask_RCZB_BELVEVO.finishElement.Hide();
        aT_IssueTask_RCZB_BELVEVO.finishElement.ElementContent.SetL_ClickAction(aT_IssueTask_RCZB_BELVEVO.TaskGot);
        aT_IssueTask_RCZB_BELVEVO.finishElement.transform.SetLocalPositionZ(-5);
        aT_IssueTask_RCZB_BELVEVO.ChangeATElementState(false);
        // triggerEle_BELVEVO is zero-based while gameID + index counts from one, hence the -1; the
        // same gameID + index opens the next panel.
        aT_IssueTask_RCZB_BELVEVO.triggerEle_BELVEVO[gameID + index - 1].Init_Chat(false, "");
        CloseWindow();
        HCUtils.TimeTween(0.5f, null, () => { LevelSceneMananger.Instance.Click_OpenGamePanel(gameID + index); });
    }


    private void SeeAd()
    {
        // Requests a rewarded ad whose result goes to SeeAdCallBack; the id is the task's
        // achievement converted to an absolute id for the current level.
        ADMgr.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_RCZB_BELVEVO.achievementID, LevelSceneMananger.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        // Only a watched ad skips the game; a failed one just logs and leaves the panel as it is.
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipGame();
        }
        else

        {
            Debug.Log("看广告失败，无法跳过");
        }
    }
    public void OnClickSkipButton()
    {
        SeeAd();
    }

    /// <summary>
    /// Skip ignores the roll and always forces the right-hand win: red lotus, "Right" saved, task
    /// completed.
    /// </summary>
    void SkipGame()
    {
        if (skipButton.gameObject.activeSelf)
        { skipButton.gameObject.Hide(); }
        rightLotus.sprite = redSpr;
        rightLotus.DOFade(1, 0.5f);
        kettle.enabled = false;
        obj_Close.Hide();
        InitAndSendJson("Right");
        aT_IssueTask_RCZB_BELVEVO.CompleteTask(Vector3.zero);
    }

}
