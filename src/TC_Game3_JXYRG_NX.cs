/*
 * Skewer mini-game panel that holds the food sprites, the skewer transform and the continueGame
 * flag read by the drop manager and the drops. ShowYangRouGan runs for each caught type-0 food.
 * The third catch stops the game and opens a success window that closes the panel and completes
 * the task. On every open the close button is hidden after 0.36 s, and only the first open plays
 * the countdown that reveals startGame.
 */
using DG.Tweening;
using UnityEngine;

public class TC_Game3_JXYRG_NX : BaseGamePanel
{
    public Sprite[] sprites;

    public Transform qianzi;

    public GameObject[] yangrougan;
    private int yangrouganCount;

    [HideInInspector] public bool continueGame = true;

    public GameObject startGame;

    public AT_IssueTask_JXYRG_NX aT_IssueTask_JXYRG_NX;

    private bool onlyOne = true;

    public void ShowYangRouGan()
    {
        // Calls after the third catch do nothing.
        if (yangrouganCount < 3)
        {
            yangrouganCount++;

            // Shows the first yangrouganCount pieces; for example, the second catch makes pieces 0
            // and 1 active.
            for (int i = 0; i < yangrouganCount; i++)
            {
                if (!yangrougan[i].activeSelf)
                {
                    HCUtils.Show(yangrougan[i]);
                }
            }

            if (yangrouganCount == 3)
            {
                continueGame = false;
                Debug.Log("成功-----------");
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    CloseWindow();
                    aT_IssueTask_JXYRG_NX.CompleteTask(Vector3.zero);
                }, aT_IssueTask_JXYRG_NX.achievementID);
            }
        }
    }

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);

        HCUtils.TimeTween(0.36f, null, () => { HCUtils.Hide(obj_Close); });

        if (onlyOne)
        {
            onlyOne = false;

            MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0.5f,
                () => { HCUtils.Show(startGame); });
        }
    }
}
