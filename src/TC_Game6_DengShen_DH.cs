/*
 * Implements a three-step choice quiz. The first step offers three options; the second offers two
 * whose labels depend on the first answer; the third offers two whose labels depend on the first
 * two answers. clickResult holds the three answers. After each click, that step's buttons lock,
 * the chosen option turns green, all options fade and the next step fades in. GameEnd accepts only
 * one of the twelve answer paths (2, then 1, then 0), which opens the success popup and completes
 * the linked task; every other path shows a failure text and fails the task. An ad-paid skip goes
 * straight to success.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TC_Game6_DengShen_DH : BaseGamePanel
{
    [Space(20)]
    public Button[] first_buttons;
    public Image[] first_images;
    [Space(10)]
    public Button[] second_buttons;
    public Image[] second_images;
    [Space(10)]
    public Button[] thirdly_buttons;
    public Image[] thirdly_images;

    public Text[] _texts;

    public GameObject title;

    private int[] clickResult = new int[3];

    public GameObject FailTC;
    public Text text_failTC;

    /// <summary>
    /// Sets the fade length and start delay shared by the option fades of steps one and two.
    /// </summary>
    float doFadeTimes = 0.4f;
    float setDelayTimes = 0.1f;

    public AT_IssueTask_PB_DH aT_IssueTask_PB_DH;

    public Button skipButton;


    void Start()
    {
        
    }


    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        // Reset on every opening so the delayed close in GameFailed can run again.
        isClosedWindow = false;
        skipButton.interactable = true;
        // Makes the skip button clickable again and shows it 0.35 s after the window opens.
        HCUtils.TimeTween(0.35f, null, () =>
        {
            HCUtils.Show(skipButton.gameObject);
        });
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Marks the window closed so the 3 s delayed close in GameFailed does not close it a
        // second time.
        isClosedWindow = true;

        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    public void Z_ClickFirstButton(int index)
    {
        // Stored before the labels change, because ReFreshTextThirdly later reads it to pick the
        // step-three labels.
        clickResult[0] = index;
        for (int i = 0; i < first_buttons.Length; i++)
        {
            first_buttons[i].interactable = false;
        }
        switch (index)
        {
            case 0:
                Debug.Log("选择了1A选项");
                ReFreshTextSecond("饮料", "白水");
                break;
            case 1:
                Debug.Log("选择了1B选项");
                ReFreshTextSecond("主食", "甜点");
                break;
            case 2:
                Debug.Log("选择了1C选项");
                ReFreshTextSecond("男生", "女生");
                break;
            default:
                break;
        }

        // Tints the chosen option green, (180, 224, 133) on a 0–255 scale, before all options
        // fade.
        first_images[index].color = new Color(180 / 255f, 224 / 255f, 133 / 255f);

        first_images[0].DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        first_images[0].GetComponentInChildren<Text>().DOFade(0, doFadeTimes).SetDelay(setDelayTimes);

        first_images[1].DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        first_images[1].GetComponentInChildren<Text>().DOFade(0, doFadeTimes).SetDelay(setDelayTimes);

        first_images[2].DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        // Only this last fade carries the step change; all fades share one duration and delay, so
        // it ends together with the others.
        first_images[2].GetComponentInChildren<Text>().DOFade(0, doFadeTimes).SetDelay(setDelayTimes).OnComplete(() =>
              {
                  HCUtils.Hide(first_images[0].transform.parent);
                  HCUtils.Show(second_images[0].transform.parent);
                  second_images[0].DOFade(1, 0.4f);
                  second_images[1].DOFade(1, 0.4f);
              });
    }

    public void Z_ClickSecondButton(int index)
    {
        clickResult[1] = index;
        for (int i = 0; i < second_buttons.Length; i++)
        {
            second_buttons[i].interactable = false;
        }
        switch (index)
        {
            case 0:
                Debug.Log("选择了2A选项");
                // Passes the second answer straight through; together with clickResult[0] it picks
                // one of six label pairs.
                ReFreshTextThirdly(0);
                break;
            case 1:
                Debug.Log("选择了2B选项");
                ReFreshTextThirdly(1);
                break;
            default:
                break;
        }

        second_images[index].color = new Color(180 / 255f, 224 / 255f, 133 / 255f);

        second_images[0].DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        second_images[0].GetComponentInChildren<Text>().DOFade(0, doFadeTimes).SetDelay(setDelayTimes);

        second_images[1].DOFade(0, doFadeTimes).SetDelay(setDelayTimes);
        second_images[1].GetComponentInChildren<Text>().DOFade(0, doFadeTimes).SetDelay(setDelayTimes).OnComplete(() =>
        {
            HCUtils.Hide(second_images[0].transform.parent);
            HCUtils.Show(thirdly_images[0].transform.parent);
            thirdly_images[0].DOFade(1, 0.4f);
            thirdly_images[1].DOFade(1, 0.4f);
        });
    }

    public void Z_ClickThirdlyButton(int index)
    {
        clickResult[2] = index;
        for (int i = 0; i < thirdly_buttons.Length; i++)
        {
            thirdly_buttons[i].interactable = false;
        }

        thirdly_images[index].color = new Color(180 / 255f, 224 / 255f, 133 / 255f);

        // There is no fade here: the result is decided right after the third answer is stored.
        GameEnd();

    }

    private void ReFreshTextSecond(string strA, string strB)
    {
        // _texts[0] and [1] label the two step-two options; [2] and [3] label step three.
        _texts[0].text = "A. " + strA;
        _texts[1].text = "B. " + strB;
    }

    private void ReFreshTextThirdly(int index)
    {
        // For example, first answer 1 with second answer 0 writes the rice and noodle labels, and
        // first answer 2 with second answer 1 writes the pair whose option A is the winning
        // answer.
        switch (clickResult[0])
        {
            case 0:
                if (index == 0)
                {
                    _texts[2].text = "A. 碳酸饮料";
                    _texts[3].text = "B. 运动饮料";
                }
                else
                {
                    _texts[2].text = "A. 开水";
                    _texts[3].text = "B. 冰水";
                }
                break;
            case 1:
                if (index == 0)
                {
                    _texts[2].text = "A. 米饭";
                    _texts[3].text = "B. 面条";
                }
                else
                {
                    _texts[2].text = "A. 西式甜点";
                    _texts[3].text = "B. 中式甜点";
                }
                break;
            case 2:
                if (index == 0)
                {
                    _texts[2].text = "A. 长得帅的";
                    _texts[3].text = "B. 有内涵的";
                }
                else
                {
                    _texts[2].text = "A. 长的漂亮的";
                    _texts[3].text = "B. 顾家的";
                }
                break;
            default:
                break;
        }
    }

    private void GameEnd()
    {
        // Each of the other eleven paths writes its own line into text_failTC and calls
        // GameFailed.
        switch (clickResult[0])
        {
            case 0:
                if (clickResult[1] == 0)
                {
                    if (clickResult[2] == 0)
                    {
                        text_failTC.text = "碳酸饮料对牙齿不好，不行不行";
                        GameFailed();
                    }
                    else
                    {
                        text_failTC.text = "哎呀呀，运动饮料我刚刚喝完了 sorry~";
                        GameFailed();
                    }
                }
                else
                {
                    if (clickResult[2] == 0)
                    {
                        text_failTC.text = "开水烫嘴哦~你胆子真大呢";
                        GameFailed();
                    }
                    else
                    {
                        text_failTC.text = "大热天的喝冰水一定很爽...不过这个选择不能给你东西哦";
                        GameFailed();
                    }
                }
                break;
            case 1:
                if (clickResult[1] == 0)
                {
                    if (clickResult[2] == 0)
                    {
                        text_failTC.text = "要啥米饭啊，你没吃午饭吗？";
                        GameFailed();
                    }
                    else
                    {
                        text_failTC.text = "没水没法煮面条，可惜了呀";
                        GameFailed();
                    }
                }
                else
                {
                    if (clickResult[2] == 0)
                    {
                        text_failTC.text = "嗨呀，西式甜点我不拿手呀";
                        GameFailed();
                    }
                    else
                    {
                        text_failTC.text = "诶？中式的我没吃过不知道怎么做诶";
                        GameFailed();
                    }
                }
                break;
            case 2:
                if (clickResult[1] == 0)
                {
                    if (clickResult[2] == 0)
                    {
                        text_failTC.text = "嚯，你要求还真高啊";
                        GameFailed();
                    }
                    else
                    {
                        text_failTC.text = "嗯...哪种算有内涵的？";
                        GameFailed();
                    }
                }
                else
                {
                    if (clickResult[2] == 0)
                    {
                        if (skipButton.gameObject.activeSelf)
                        {
                            HCUtils.Hide(skipButton.gameObject);
                        }
                        // Hides the skip button before the popup opens, so an ad skip cannot start
                        // during the success popup.
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                        {
                            GameSuccessed();
                        }, aT_IssueTask_PB_DH.achievementID);
                    }
                    else
                    {
                        text_failTC.text = "你这个梦还可以再做久一点";
                        GameFailed();
                    }
                }
                break;
            default:
                break;
        }
    }

    private void GameFailed()
    {
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
        // Grows the failure popup to full scale over 0.2 s.
        FailTC.transform.DOScale(Vector2.one, 0.2f);
        // The window closes itself after 3 s unless it was closed in the meantime; the task is
        // failed at once, not after the wait.
        HCUtils.TimeTween(3f, null, () =>
        {
            if (!isClosedWindow)
            {
                CloseWindow();
                Debug.Log("Hcutit关闭窗口>>>>>>>>>>>>>>>>>>");
            }
        });
        // Hides the title while the failure popup shows.
        HCUtils.Hide(title);
        aT_IssueTask_PB_DH.TaskManualFail();
    }

    private void GameSuccessed()
    {
        // Closes the panel before telling the linked task it is complete, passing Vector3.zero as
        // the position.
        CloseWindow();
        aT_IssueTask_PB_DH.CompleteTask(Vector3.zero);
    }

    private void SeeAd()
    {
        // The callback receives true when the ad was watched; the call also passes 10 and an ID
        // built from the achievement and level IDs.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_PB_DH.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipDengShenGame();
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

    private void SkipDengShenGame()
    {
        HCUtils.Hide(skipButton.gameObject);
        // Locks the buttons of all three steps, whichever step the player is on, before the
        // success popup opens.
        for (int i = 0; i < first_buttons.Length; i++)
        {
            first_buttons[i].interactable = false;
        }
        for (int i = 0; i < second_buttons.Length; i++)
        {
            second_buttons[i].interactable = false;
        }
        for (int i = 0; i < thirdly_buttons.Length; i++)
        {
            thirdly_buttons[i].interactable = false;
        }

        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            GameSuccessed();
        }, aT_IssueTask_PB_DH.achievementID);
    }

    /// <summary>
    /// True while the panel is closed; CloseWindow sets it and OpenGameWindow clears it.
    /// </summary>
    bool isClosedWindow;
}
