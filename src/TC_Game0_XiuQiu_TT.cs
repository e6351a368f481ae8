/*
 * Mini-game where a highlight cycles across lines every 0.8 s and a click stops it on the current
 * line. The ball animation for that index plays, and a second later the task completes if the
 * index equals rightMan. Otherwise fail and retry windows appear, and retry resets the ball and
 * restarts the cycle from where it stopped. TriggerTask has to run first, since it supplies
 * taskComp and starts the cycle.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game0_XiuQiu_TT : BaseGamePanel
{
    public List<Transform> lines;
    public Button click_btn;

    public Animation ball;

    /// <summary>
    /// 0从左开始
    /// </summary>
    public int rightMan;

    /// <summary>
    /// Index of the currently highlighted line, wrapping to 0 after the last.
    /// </summary>
    private int currentIdx;
    /// <summary>
    /// True from a click until retry; it blocks further clicks and stops StartGame from scheduling.
    /// </summary>
    private bool isStop;

    private AT_IssueTask_XQ_TT taskComp;

    /// <summary>
    /// Latest scheduled step of the cycle, killed on click so no new step follows.
    /// </summary>
    private Tween tween;

    public void TriggerTask(AT_IssueTask_XQ_TT comp)
    {
        taskComp = comp;
        StartGame();
        InitEvent();
    }

    private void InitEvent()
    {
        click_btn.onClick.AddListener((() =>
        {
            if (isStop)
            {
                return;
            }

            isStop = true;
            tween.Kill(false);

            // Animation clips are numbered from 1, so index 0 plays ball1.
            ball.Play("ball" + (currentIdx + 1));

            HCUtils.TimeTween(1, null, () =>
            {
                ResetAllLineState();
                if (currentIdx == rightMan)
                {
                    taskComp.CompleteTask(Vector3.zero);
                }
                else
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow((() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow((() =>
                        {
                            ball.transform.localPosition = new Vector3(-0.087f, 0.039f, 0f);
                            isStop = false;
                            StartGame();
                        }), (() => { taskComp.TaskManualFail(); }), "不能拆散小姐姐的姻缘哈，要给心仪的他哦。", taskComp.achievementID);
                    }), "注意哪一个才是心仪男子。", taskComp.achievementID);
                }
            });
        }));
    }

    private void StartGame()
    {
        if (isStop)
        {
            return;
        }

        ResetAllLineState();
        HCUtils.Show(lines[currentIdx]);

        tween = HCUtils.TimeTween(0.8f, null, () =>
        {
            // Advances with wrap, so with 3 lines index 2 goes to 0; StartGame then schedules
            // itself again.
            currentIdx = currentIdx + 1 >= lines.Count ? 0 : currentIdx + 1;
            StartGame();
        });
    }

    private void ResetAllLineState()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            HCUtils.Hide(lines[i]);
        }
    }
}
