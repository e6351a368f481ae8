/*
 * Runs a three-round timing game. A DOTween pointer spins while next_btn sits at a random angle,
 * and UpdateNextState shows next_btn only while the pointer is inside its green range. Stop pauses
 * the pointer; if next_btn is hidden at that moment, a fail window offers a reset or closing the
 * panel. Otherwise next_btn moves to a faster round, and clearing the third round completes the
 * task. Closing before completion fails it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成就：藏香大地
/// </summary>
public class TC_Game1_ZX_LS : BaseGamePanel
{
    public DOTweenAnimation pointer;
    public Button next_btn;
    public Button stop_btn;
    private AT_Issue_ZangXiang taskComp;
    public Transform[] btn_texts;
    private bool isComplete;
    private int floor_idx;
    private bool isClick;
    private float rotate;

    public void InitTC(AT_Issue_ZangXiang comp)
    {
        taskComp = comp;
    }
    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        InitGameData();
        // Listeners are cleared and re-added on every open.
        stop_btn.onClick.RemoveAllListeners();
        next_btn.onClick.RemoveAllListeners();
        stop_btn.onClick.AddListener(() =>
        {
            if (isComplete) return;
            StopRotate();
            //点错了
            if (!next_btn.gameObject.activeSelf)
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                    {
                        //游戏重置
                        InitGameData();
                    }, () =>
                    {
                        //关闭并任务失败
                        CloseWindow();
                        taskComp.TaskManualFail();

                    }, "看准时机呀", taskComp.achievementID);
                }, "时机不太对");
            }
        });
        next_btn.onClick.AddListener(() =>
        {
            // next_btn works only after stop has paused the pointer, because RandomPointerPos
            // clears isClick each round.
            if (isComplete || !isClick) return;
            if (floor_idx >= 2)
            {
                isComplete = true;
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    CloseWindow();
                });
                // The task completes at once. The success window only closes the panel, and
                // because isComplete is already set, CloseWindow does not fail the task.
                taskComp.CompleteTask(Vector3.zero);
            }
            else
            {
                //完成
                HCUtils.Hide(next_btn.transform);
                floor_idx++;
                RandomPointerPos();
                if (floor_idx == 2)
                {
                    HCUtils.Hide(btn_texts[0]);
                    HCUtils.Show(btn_texts[1]);
                }
            }
        });
    }
    //游戏重置
    private void InitGameData()
    {
        isComplete = false;
        floor_idx = 0;
        RandomPointerPos();
        HCUtils.Show(btn_texts[0]);
        HCUtils.Hide(btn_texts[1]);
    }
    private void StopRotate()
    {
        pointer.DOPause();
        isClick = true;
    }

    private void RandomPointerPos()
    {
        rotate = Random.Range(0, 360);
        next_btn.transform.parent.localRotation = Quaternion.Euler(0, 0, rotate);
        // In the left half the button is scaled by (-1,-1), which equals a 180° turn. At 180, for
        // example, the two turns cancel and the button stays upright.
        next_btn.transform.localScale = rotate < 90 || rotate >= 270 ? new Vector3(1, 1, 1) : new Vector3(-1, -1, 1);
        // Spin duration drops to 3, 2 and 1 for rounds 0, 1 and 2.
        pointer.duration = 3 - floor_idx;
        pointer.DOPlay();
        isClick = false;
    }
    public override void CloseWindow()
    {
        base.CloseWindow();
        if (!isComplete)
        {
            isComplete = true;
            taskComp.TaskManualFail();
        }
    }
    public void UpdateNextState()
    {
        //绿色范围
        float angle = Mathf.DeltaAngle(rotate, pointer.transform.localEulerAngles.z);
        if (angle > -10 && angle < 15)
        {
            if (!next_btn.gameObject.activeSelf)
            {
                HCUtils.Show(next_btn.transform);
            }
        }
        else
        {
            if (next_btn.gameObject.activeSelf)
            {
                HCUtils.Hide(next_btn.transform);
            }
        }
    }
}
