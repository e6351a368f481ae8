/*
 * Task that opens mini-game panel 0 when its element is clicked, unless achievement 0 is already
 * complete, and on completion places the finish element at endPos and shows it a second later.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Task0_HHMPG_TW : AT_TaskBase
{
    public Transform endPos;
    public ElementContent ele_GeLou;
    public override void Awake()
    {
        base.Awake();
        ele_GeLou.SetL_ClickAction(OpenGeLouTC0);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        // Skips the base completion; the finish element is moved at once and only shown after the
        // 1 s delay.
        HCUtils.TimeTween(1, null, () => { finishElement.Show(); });
        finishElement.transform.position = endPos.position;
    }
    public void CloseOpenTC()
    {
        ele_GeLou.SetBoxState(false);
    }
    /// <summary>
    /// 开启 GameTC0
    /// </summary>
    private void OpenGeLouTC0()
    {
        if (!MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[0])
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        }
    }
}
