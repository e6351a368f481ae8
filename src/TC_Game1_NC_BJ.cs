/*
 * Plays heats between a chosen C object and the M object for the current heat. OpenPaoPao shows
 * the three paopao and re-enables threeBigButton. Z_ClickPaoPao(index) sends C number index
 * against M number clickTimes along the paths, and when the M tween ends it compares time_C_true
 * with time_M_true to award a point. Heats go on through OpenPaoPao until a side has two points or
 * three heats have run; then the success window or the fail-then-retry windows open. clickTimes,
 * the scores and isOver are shared across these callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TC_Game1_NC_BJ : BaseGamePanel
{
    [Space(20)]
    public ElementContent elementContent_qupiaoji;
    public AT_IssueTask_ZLYYY_BJ aT_IssueTask_ZLYYY_BJ;

    public Transform[] paopao;
    [Header("各状态1 2 3号选手")]
    public GameObject[] startState_C;
    public GameObject[] startState_M;
    public GameObject[] readyState_C;
    public GameObject[] readyState_M;
    public GameObject[] qipaoState_C;
    public GameObject[] qipaoState_M;
    public GameObject[] runningState_C;
    public GameObject[] runningState_M;
    public GameObject[] overState_C;
    public GameObject[] overState_M;

    [Space(10)]
    public RectTransform[] path_C;
    public RectTransform[] path_M;
    /// <summary>
    /// World positions of path_C and path_M, taken at click time. Both arrays have two slots, so
    /// path_C and path_M need two entries each.
    /// </summary>
    private Vector3[] pathV3_C = new Vector3[2];
    private Vector3[] pathV3_M = new Vector3[2];

    //记录初始位置
    private Vector3[] runningState_C_Pos = new Vector3[3];
    /// <summary>
    /// Start-up local positions of the running objects, restored by GameAgain after DOPath has
    /// moved them.
    /// </summary>
    private Vector3[] runningState_M_Pos = new Vector3[3];

    /// <summary>
    /// Makes OpenPaoPao show the three buttons only on its first call after start or after
    /// GameAgain.
    /// </summary>
    private bool isOnlyOne = true;



    /// <summary>
    /// These are animation durations only; the heat result comes from the _true arrays below.
    /// </summary>
    private float[] time_C = new float[] { 2.7f, 2.2f, 1.6f };
    private float[] time_M = new float[] { 2.4f, 1.9f, 1.4f };

    /// <summary>
    /// Worked result: M runs in order 0, 1, 2 with 10.03, 9.95, 9.69. C index 1 (9.99) beats 10.03
    /// and C index 2 (9.91) beats 9.95, while no C time beats 9.69. Choosing 1 then 2 therefore
    /// wins 2–0 after two heats, the state AchieveOver shows.
    /// </summary>
    private float[] time_C_true = new float[] { 10.08f, 9.99f, 9.91f };
    private float[] time_M_true = new float[] { 10.03f, 9.95f, 9.69f };

    /// <summary>
    /// Counts heats and also picks the M object for the current heat, so the M order is fixed
    /// whatever C index is chosen.
    /// </summary>
    private int clickTimes = 0;
    public Text[] scoreText;
    private int score_C = 0;
    private int score_M = 0;
    public Text[] timeText;

    public Button[] threeBigButton;

    private bool isOver;

    // Start is called before the first frame update
    void Start()
    {
        elementContent_qupiaoji.AddL_ClickAction(() =>
        {
            // Clicking elementContent_qupiaoji opens game panel 1 through the level manager.
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });

        for (int i = 0; i < 3; i++)
        {
            runningState_C_Pos[i] = runningState_C[i].transform.localPosition;
            runningState_M_Pos[i] = runningState_M[i].transform.localPosition;
        }

        LevelSceneMananger.Instance.AddLevelCommomHandel(() =>
        {
            // Entry 12 of the achievement-completion array marks this game as done.
            if (LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo()[12])
            {
                AchieveOver();
            }
        });
    }

    /// <summary>
    /// Shows every object in its over state with a 2–0 score and the times of the winning second
    /// heat.
    /// </summary>
    private void AchieveOver()
    {
        //设置完成状态
        for (int i = 0; i < startState_C.Length; i++)
        {
            HCUtils.Hide(startState_C[i]);
            HCUtils.Hide(startState_M[i]);

            HCUtils.Show(overState_C[i]);
            HCUtils.Show(overState_M[i]);
        }
        scoreText[0].text = "2";
        scoreText[1].text = "0";
        timeText[0].text = "00:09.91";
        timeText[1].text = "00:09.95";
    }


    /// <summary>
    /// The move and the scale start after a 0.3 s delay. Buttons become interactable again only
    /// when each scale tween completes, which keeps them locked until the paopao are back. Buttons
    /// hidden by Z_ClickPaoPao stay hidden, so a used C index cannot be picked again.
    /// </summary>
    public void OpenPaoPao()
    {
        for (int i = 0; i < 3; i++)
        {
            paopao[i].DOBlendableLocalMoveBy(new Vector3(0, 30, 0), 0.15f).SetDelay(0.3f);
            paopao[i].DOScale(Vector2.one * 0.6f, 0.15f).SetDelay(0.3f).OnComplete(() =>
              {
                  for (int j = 0; j < threeBigButton.Length; j++)
                  {
                      if (!threeBigButton[j].interactable)
                      {
                          threeBigButton[j].interactable = true;
                      }
                  }
              });
        }
        if (isOnlyOne)
        {
            isOnlyOne = false;
            for (int i = 0; i < 3; i++)
            {
                HCUtils.Show(threeBigButton[i].gameObject);
            }
        }
    }

    /// <summary>
    /// All buttons are made non-interactable at once, so a second click cannot start another heat
    /// before this one resolves.
    /// </summary>
    public void Z_ClickPaoPao(int index)
    {
        HCUtils.Hide(paopao[index].gameObject);
        for (int j = 0; j < threeBigButton.Length; j++)
        {
            threeBigButton[j].interactable = false;
        }
        HCUtils.Hide(threeBigButton[index].gameObject);

        //赋值path
        for (int i = 0; i < path_C.Length; i++)
        {
            // Positions are read here rather than in Start, so they follow wherever path_C and
            // path_M are at click time.
            pathV3_C[i] = path_C[i].position;
            pathV3_M[i] = path_M[i].position;
        }
        //消失
        for (int i = 0; i < 3; i++)
        {
            // Shrinks the paopao and moves them down, offsetting the +30 from OpenPaoPao.
            paopao[i].DOBlendableLocalMoveBy(new Vector3(0, -30, 0), 0.13f);
            paopao[i].DOScale(Vector2.zero, 0.13f);
        }

        //开启动画
        HCUtils.Hide(startState_C[index]); HCUtils.Hide(startState_M[clickTimes]);
        HCUtils.Show(readyState_C[index]); HCUtils.Show(readyState_M[clickTimes]);

        // The timeline is ready at 0 s, qipao at 0.3 s and running at 0.6 s. The lambdas read
        // clickTimes live, and it only changes at the end of the final callback.
        var seq = DOTween.Sequence();
        seq.InsertCallback(0.3f, () =>
          {
              HCUtils.Hide(readyState_C[index]); HCUtils.Hide(readyState_M[clickTimes]);
              HCUtils.Show(qipaoState_C[index]); HCUtils.Show(qipaoState_M[clickTimes]);
          });
        seq.InsertCallback(0.6f, () =>
            {
                HCUtils.Hide(qipaoState_C[index]); HCUtils.Hide(qipaoState_M[clickTimes]);
                HCUtils.Show(runningState_C[index]); HCUtils.Show(runningState_M[clickTimes]);

                runningState_C[index].transform.DOPath(pathV3_C, time_C[index], PathType.CatmullRom, PathMode.TopDown2D).SetEase(Ease.Linear);
                // Only the completion of the M tween ends the heat. If the C duration is longer,
                // the C object switches to its over state while its own path tween is still
                // running.
                runningState_M[clickTimes].transform.DOPath(pathV3_M, time_M[clickTimes], PathType.CatmullRom, PathMode.TopDown2D).SetEase(Ease.Linear).OnComplete(() =>
                  {
                      HCUtils.Hide(runningState_C[index]); HCUtils.Hide(runningState_M[clickTimes]);
                      HCUtils.Show(overState_C[index]); HCUtils.Show(overState_M[clickTimes]);

                      //分数判定
                      if (time_C_true[index] < time_M_true[clickTimes])
                      {
                          score_C++;
                      }
                      else
                      {
                          score_M++;
                      }

                      scoreText[0].text = score_C.ToString();
                      scoreText[1].text = score_M.ToString();

                      // Pads the time to a mm:ss form: 9.91 becomes 00:09.91 and 10.08 becomes
                      // 00:10.08.
                      if (time_C_true[index] < 10)
                      {
                          timeText[0].text = "00:0" + time_C_true[index].ToString();
                      }
                      else
                      {
                          timeText[0].text = "00:" + time_C_true[index].ToString();
                      }
                      if (time_M_true[clickTimes] < 10)
                      {
                          timeText[1].text = "00:0" + time_M_true[clickTimes].ToString();
                      }
                      else
                      {
                          timeText[1].text = "00:" + time_M_true[clickTimes].ToString();
                      }

                      // Must stay after every use of clickTimes in this callback, because those
                      // reads see the field's current value.
                      clickTimes++;
                      // After two heats the game ends only on 2–0; at 1–1 it falls through and a
                      // third heat is offered. After three heats C wins only with two points.
                      if (clickTimes == 2)
                      {
                          if (score_C == 2)
                          {

                              LevelCommonEffectMgr.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                              {
                                  aT_IssueTask_ZLYYY_BJ.CompleteTask(Vector3.zero);
                              },
                                  aT_IssueTask_ZLYYY_BJ.achievementID);
                              isOver = true;
                          }
                          else if (score_M == 2)
                          {

                              LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                              {
                                  LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                                  {
                                      GameAgain();
                                  }, aT_IssueTask_ZLYYY_BJ.TaskManualFail, "想到了赢的计谋了！",
                                 aT_IssueTask_ZLYYY_BJ.achievementID);
                              }, "对手太强了，注意运用策略",
                             aT_IssueTask_ZLYYY_BJ.achievementID);

                              isOver = true;
                          }
                      }
                      else if (clickTimes == 3)
                      {
                          isOver = true;
                          if (score_C == 2)
                          {

                              LevelCommonEffectMgr.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                              {
                                  aT_IssueTask_ZLYYY_BJ.CompleteTask(Vector3.zero);
                              },
                                  aT_IssueTask_ZLYYY_BJ.achievementID);
                          }
                          else
                          {

                              LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                              {
                                  LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                                  {
                                      GameAgain();
                                  }, aT_IssueTask_ZLYYY_BJ.TaskManualFail, "想到了赢的计谋了！",
                                 aT_IssueTask_ZLYYY_BJ.achievementID);
                              }, "对手太强了，注意运用策略",
                             aT_IssueTask_ZLYYY_BJ.achievementID);
                          }
                      }

                      // isOver stops further heats; otherwise OpenPaoPao brings the paopao back
                      // for the next choice.
                      if (!isOver)
                      {
                          OpenPaoPao();
                      }
                  });
            });
    }

    /// <summary>
    /// Restores the start state after a loss. Scores, texts and the counter are reset and every
    /// object returns to its start state. The running positions are restored, the paopao are shown
    /// at zero scale so OpenPaoPao can grow them, and isOnlyOne is set so the buttons show again.
    /// </summary>
    private void GameAgain()
    {
        //初始化分数
        score_C = 0;
        score_M = 0;
        scoreText[0].text = score_C.ToString();
        scoreText[1].text = score_M.ToString();
        timeText[0].text = "00:00";
        timeText[1].text = "00:00";
        clickTimes = 0;

        // overState_C.Length drives this loop, so every per-index array used here needs at least
        // that many entries.
        for (int i = 0; i < overState_C.Length; i++)
        {
            HCUtils.Hide(overState_C[i]);
            HCUtils.Hide(overState_M[i]);
            HCUtils.Show(startState_C[i]);
            HCUtils.Show(startState_M[i]);
            HCUtils.Show(threeBigButton[i].gameObject);

            threeBigButton[i].interactable = true;

            //运动员位置重置
            runningState_C[i].transform.localPosition = runningState_C_Pos[i];
            runningState_M[i].transform.localPosition = runningState_M_Pos[i];

            //泡泡出现
            HCUtils.Show(paopao[i]);
            paopao[i].transform.localScale = Vector2.zero;
        }

        isOver = false;
        isOnlyOne = true;
        OpenPaoPao();

    }

}
