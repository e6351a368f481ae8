/*
 * Runs a five-slot choice game with two paopao panels. The two tiaotaichufa buttons toggle the
 * panels, and opening one closes the other; Update closes an open panel after five seconds at full
 * scale. Z_OnClickPaoPaoHigh or Z_OnClickPaoPaoLow locks a slot, closes its panel and plays a
 * timed state sequence that adds the slot's socre_high or socre_low entry to nowScore. After the
 * fifth slot the total is compared with 44805 to open the success window or the fail-then-retry
 * windows. isInOpen, time1 and time2 are shared by the listeners, Update and both entry methods.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TC_Game0_TST_BJ : BaseGamePanel
{
    [Space(20)]
    public Button[] tiaotaichufa;
    public Transform[] paopao;

    [Header("高低五个泡泡button")]
    public Button[] paopaoBtn_high;
    public Button[] paopaoBtn_low;
    [Header("待定状态")]
    public GameObject[] daiding;
    [Header("高低跳台状态")]
    public GameObject[] tiaotai_high;
    public GameObject[] tiaotai_low;
    [Header("高低空中状态")]
    public GameObject[] kongzhong_high;
    public GameObject[] kongzhong_low;
    [Header("高低入水状态")]
    public GameObject[] rushui_high;
    public GameObject[] rushui_low;
    [Header("跳完状态")]
    public GameObject[] tiaowan;

    public AT_IssueTask_LYBB_BJ aT_IssueTask_LYBB_BJ;

    /// <summary>
    /// 44805 is the sum of the larger entry for each slot across these two arrays: 8550 + 8480 +
    /// 8835 (low) + 8910 + 10030. No pair is equal, so only picking the higher-scoring array for
    /// every one of the five slots reaches it.
    /// </summary>
    private int[] socre_high = new int[] { 8550, 8480, 8800, 8910, 10030 };
    private int[] socre_low = new int[] { 8100, 8400, 8835, 7650, 8550 };

    [Header("分数图片")]
    public Image[] scoreImage;
    public Sprite[] scoreSprites;
    private int nowScore = 0;

    /// <summary>
    /// These are the start-up local positions of the kongzhong objects. The state sequence moves
    /// those objects with DOMove, and GameAgain puts them back from here.
    /// </summary>
    Vector3[] kongzhong_high_Pos = new Vector3[5];
    Vector3[] kongzhong_low_Pos = new Vector3[5];

    /// <summary>
    /// Records whether each paopao panel is open. Index 0 belongs to tiaotaichufa[0] and the high
    /// entry method, index 1 to tiaotaichufa[1] and the low one.
    /// </summary>
    private bool[] isInOpen = new bool[2];

    /// <summary>
    /// Seconds each panel has spent at full scale. Every close resets it to 0, so the next opening
    /// gets the full five seconds.
    /// </summary>
    float time1;
    float time2;

    /// <summary>
    /// Counts the slots whose sequence has finished; the result is judged when it reaches 5.
    /// </summary>
    int clickCount;

    // Start is called before the first frame update
    void Start()
    {
        // The listeners are added once here. The kongzhong positions are read before any sequence
        // can move them.
        OnClickTiaoTai();

        for (int i = 0; i < 5; i++)
        {
            kongzhong_high_Pos[i] = kongzhong_high[i].transform.localPosition;
            kongzhong_low_Pos[i] = kongzhong_low[i].transform.localPosition;
        }

        // The callback shows the finished state when entry 9 of the achievement-completion array
        // is set.
        LevelSceneMananger.Instance.AddLevelCommomHandel(() =>
        {
            if (LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo()[9])
            {
                AchieveOver();
            }
        });
    }
    /// <summary>
    /// Puts every slot in its tiaowan state and shows the target total without playing any
    /// sequence. tiaowan needs at least as many entries as daiding.
    /// </summary>
    private void AchieveOver()
    {
        //设置完成状态
        for (int i = 0; i < daiding.Length; i++)
        {
            HCUtils.Hide(daiding[i]);
            HCUtils.Show(tiaowan[i]);
        }
        ShowScore(44805);
    }
    // Update is called once per frame
    void Update()
    {
        //如果泡泡在加载，加载完成5秒，则入水
        //第一个泡泡
        if (paopao[0].localScale.x == 1)
        {
            // The timer runs only while the scale is exactly 1, that is, after the opening DOScale
            // to Vector3.one has finished. The closing tween moves the scale off 1, which stops
            // it.
            time1 += Time.deltaTime;
        }
        if (time1 >= 5)
        {
            time1 = 0;
            isInOpen[0] = false;
            // DOBlendableLocalMoveBy stacks with other moves, so the -100 here offsets the +100 of
            // the opening tween.
            paopao[0].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
            paopao[0].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
        }

        if (paopao[1].localScale.x == 1)
        {
            time2 += Time.deltaTime;
        }

        if (time2 >= 5)
        {
            time2 = 0;
            isInOpen[1] = false;
            paopao[1].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
            paopao[1].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
        }
    }

    private void OnClickTiaoTai()
    {
        //高台跳
        tiaotaichufa[0].onClick.AddListener(() =>
        {
            // Works as a toggle: clicking an open panel closes it early and clears its timer.
            if (!isInOpen[0])
            {
                isInOpen[0] = true;
                paopao[0].DOBlendableLocalMoveBy(new Vector3(0, 100, 0), 0.16f).SetEase(Ease.Linear);
                paopao[0].DOScale(Vector3.one, 0.16f).SetEase(Ease.Linear);

            }
            else
            {
                //加载中就关了
                time1 = 0;
                isInOpen[0] = false;
                paopao[0].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
                paopao[0].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
            }


            // Opening or closing panel 0 also closes panel 1 if its flag is set. After this
            // listener runs, at most one isInOpen flag is true.
            if (isInOpen[1])
            {
                time2 = 0;
                isInOpen[1] = false;
                paopao[1].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
                paopao[1].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
            }


        });
        tiaotaichufa[1].onClick.AddListener(() =>
        {
            if (!isInOpen[1])
            {
                isInOpen[1] = true;
                paopao[1].DOBlendableLocalMoveBy(new Vector3(0, 100, 0), 0.16f).SetEase(Ease.Linear);
                paopao[1].DOScale(Vector3.one, 0.16f).SetEase(Ease.Linear);
            }
            else
            {
                //加载中就关了
                time2 = 0;
                isInOpen[1] = false;
                paopao[1].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
                paopao[1].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
            }

            // Applies the same exclusion to panel 0 when panel 1's button is used.
            if (isInOpen[0])
            {
                time1 = 0;
                isInOpen[0] = false;
                paopao[0].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
                paopao[0].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);
            }
        });

    }

    /// <summary>
    /// Splits the score into five decimal digits, most significant first, and puts the matching
    /// scoreSprites entry on each scoreImage. Below 10000 the first digit is forced to 0. For
    /// example, 8550 gives 0,8,5,5,0 and 44805 gives 4,4,8,0,5. scoreSprites is indexed by digit,
    /// so it needs entries 0 to 9.
    /// </summary>
    private void ShowScore(int score)
    {
        if (score < 10000)
        {
            int number1 = score / 1000;
            int number2 = score / 100 % 10;
            int number3 = score / 10 % 10;
            int number4 = score % 10;

            int number0 = 0;

            scoreImage[0].sprite = scoreSprites[number0];
            scoreImage[1].sprite = scoreSprites[number1];
            scoreImage[2].sprite = scoreSprites[number2];
            scoreImage[3].sprite = scoreSprites[number3];
            scoreImage[4].sprite = scoreSprites[number4];
        }
        else
        {
            int number0 = score / 10000;
            int number1 = score / 1000 % 10;
            int number2 = score / 100 % 10;
            int number3 = score / 10 % 10;
            int number4 = score % 10;

            scoreImage[0].sprite = scoreSprites[number0];
            scoreImage[1].sprite = scoreSprites[number1];
            scoreImage[2].sprite = scoreSprites[number2];
            scoreImage[3].sprite = scoreSprites[number3];
            scoreImage[4].sprite = scoreSprites[number4];
        }
        // Each image takes the size of the sprite just assigned to it.
        for(int i = 0; i < scoreImage.Length; i++)
        {
            scoreImage[i].SetNativeSize();
        }
    }

    #region 外部调用
    /// <summary>
    /// Takes a slot index from 0 to 4. Both the high and the low button of the slot are disabled,
    /// so each slot plays once until GameAgain. Panel 0 is closed whatever its flag says.
    /// </summary>
    public void Z_OnClickPaoPaoHigh(int index)
    {
        //判定不可再点击
        paopaoBtn_high[index].interactable = false;
        paopaoBtn_low[index].interactable = false;

        isInOpen[0] = false;
        paopao[0].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
        paopao[0].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);

        //开始跳
        var sequence = DOTween.Sequence();

        // The sequence runs: at 0 s daiding to tiaotai_high; at 0.5 s to kongzhong_high, which
        // moves for 0.5 s to the rushui_high position; at 1 s to rushui_high; at 1.3 s to tiaowan
        // with scoring.
        HCUtils.Hide(daiding[index]);
        HCUtils.Show(tiaotai_high[index]);

        sequence.InsertCallback(0.5f, () =>
        {
            HCUtils.Hide(tiaotai_high[index]);
            HCUtils.Show(kongzhong_high[index]);

            //根据index向相应的位置移动
            kongzhong_high[index].transform.DOMove(rushui_high[index].transform.position, 0.5f).SetEase(Ease.Linear);
        });
        sequence.InsertCallback(1, () =>
        {
            HCUtils.Hide(kongzhong_high[index]);
            HCUtils.Show(rushui_high[index]);
        });
        sequence.InsertCallback(1.3f, () =>
        {
            HCUtils.Hide(rushui_high[index]);
            HCUtils.Show(tiaowan[index]);

            // nowScore and clickCount are shared with the low method, so a round can mix high and
            // low choices across slots.
            nowScore += socre_high[index];
            ShowScore(nowScore);
            clickCount++;
            // Only the exact total 44805 counts as success. Any other total after five slots opens
            // the fail window, whose callback opens the retry window that calls GameAgain.
            if (clickCount == 5)
            {
                if (nowScore == 44805)
                {

                    LevelCommonEffectMgr.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                    {
                        aT_IssueTask_LYBB_BJ.CompleteTask(Vector3.zero);
                    },
                        aT_IssueTask_LYBB_BJ.achievementID);
                }
                else
                {

                    LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                        {
                            GameAgain();
                        }, aT_IssueTask_LYBB_BJ.TaskManualFail, "有一点失误，再来一次",
                        aT_IssueTask_LYBB_BJ.achievementID);
                    }, "留意每个运动员的对话",
                   aT_IssueTask_LYBB_BJ.achievementID);
                }
            }


        });

    }

    /// <summary>
    /// Follows the same flow as the high method, but with panel 1, the low state objects and
    /// socre_low. The kongzhong_low move takes 0.4 s instead of 0.5 s, so it arrives before the
    /// switch to rushui_low at 1 s.
    /// </summary>
    public void Z_OnClickPaoPaoLow(int index)
    {        //判定不可再点击
        paopaoBtn_high[index].interactable = false;
        paopaoBtn_low[index].interactable = false;

        isInOpen[1] = false;
        paopao[1].DOBlendableLocalMoveBy(new Vector3(0, -100, 0), 0.15f).SetEase(Ease.Linear);
        paopao[1].DOScale(Vector3.zero, 0.15f).SetEase(Ease.Linear);

        //开始跳
        var sequence = DOTween.Sequence();

        HCUtils.Hide(daiding[index]);
        HCUtils.Show(tiaotai_low[index]);

        sequence.InsertCallback(0.5f, () =>
        {
            HCUtils.Hide(tiaotai_low[index]);
            HCUtils.Show(kongzhong_low[index]);

            //根据index向相应的位置移动
            kongzhong_low[index].transform.DOMove(rushui_low[index].transform.position, 0.4f).SetEase(Ease.Linear);
        });
        sequence.InsertCallback(1, () =>
        {
            HCUtils.Hide(kongzhong_low[index]);
            HCUtils.Show(rushui_low[index]);
        });
        sequence.InsertCallback(1.3f, () =>
        {
            HCUtils.Hide(rushui_low[index]);
            HCUtils.Show(tiaowan[index]);
            nowScore += socre_low[index];
            ShowScore(nowScore);

            clickCount++;
            if (clickCount == 5)
            {
                if (nowScore == 44805)
                {

                    LevelCommonEffectMgr.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                    {
                        aT_IssueTask_LYBB_BJ.CompleteTask(Vector3.zero);
                    },
                        aT_IssueTask_LYBB_BJ.achievementID);
                }
                else
                {

                    LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                        {
                            GameAgain();
                        }, aT_IssueTask_LYBB_BJ.TaskManualFail, "有一点失误，再来一次",
                        aT_IssueTask_LYBB_BJ.achievementID);
                    }, "留意每个运动员的对话",
                   aT_IssueTask_LYBB_BJ.achievementID);
                }
            }

        });
    }

    /// <summary>
    /// Resets the round: clickCount, nowScore, slot states and buttons, and digit images set to
    /// scoreSprites[0]. It also moves the kongzhong objects back from where the last round's DOMove
    /// left them. time1, time2 and isInOpen are not touched here.
    /// </summary>
    void GameAgain()
    {
        clickCount = 0;

        for (int i = 0; i < daiding.Length; i++)
        {
            HCUtils.Show(daiding[i]);
            HCUtils.Hide(tiaowan[i]);

            paopaoBtn_high[i].interactable = true;
            paopaoBtn_low[i].interactable = true;
        }
        scoreImage[0].sprite = scoreSprites[0];
        scoreImage[1].sprite = scoreSprites[0];
        scoreImage[2].sprite = scoreSprites[0];
        scoreImage[3].sprite = scoreSprites[0];
        scoreImage[4].sprite = scoreSprites[0];
        nowScore = 0;

        for (int i = 0; i < 5; i++)
        {
            kongzhong_high[i].transform.localPosition = kongzhong_high_Pos[i];
            kongzhong_low[i].transform.localPosition = kongzhong_low_Pos[i];
        }
    }



    #endregion


}
