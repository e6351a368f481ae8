/*
 * Runs a combination-lock panel: each item shows a digit that its click cycles, and the Sure
 * button compares the digits with rightAnswer. A win opens the success window, whose callback
 * closes the panel and completes the task. A loss opens the fail window and then a retry window,
 * whose choices reset the digits or fail the task. Skip plays an ad, and a watched ad fills in the
 * answer and wins.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Game3_EZJZW_Control_TW : BaseGamePanel
{
    /// <summary>
    /// sp_Num[d] is the sprite for digit d, so it needs entries 0-9.
    /// </summary>
    public List<Sprite> sp_Num = new List<Sprite>();
    public List<Game3_EZJZW_Item_TW> item = new List<Game3_EZJZW_Item_TW>();

    public AT_Task5_EZJZW_TW task;

    public int[] rightAnswer;

    /// <summary>
    /// Current digit per position, with three fixed entries, so rightAnswer can hold at most three
    /// digits and item indexes must stay below three.
    /// </summary>
    private int[] result = new int[3];

    public GameObject skipButton;

    private bool isGameOver;

    public override void InitPanel()
    {
        // Sets up only once; GameAgain does every later reset.
        if (isInit) return;
        isInit = true;
        for (int i = 0; i < item.Count; i++)
        {
            item[i].InitItem(this, i, sp_Num[0]);
        }

        for (int i = 0; i < rightAnswer.Length; i++)
        {
            result[i] = 0;
        }
        isGameOver = false;
    }

    public void ClickItem(int indexID)
    {
        if (isGameOver) return;

        // Cycles 0 to 9 and back: 8 becomes 9, and 9 wraps to 0.
        if (result[indexID] <= 8)
        {
            result[indexID] += 1;
        }
        else
        {
            result[indexID] = 0;
        }

        item[indexID].SetImage(sp_Num[result[indexID]]);
    }

    public void Z_BtnClick_Sure()
    {
        // Locks the items while the result windows are open; only GameAgain unlocks them.
        isGameOver = true;
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }

        if (IsWin())
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => { CloseWindow(); task.CompleteTask(Vector3.zero); }, task.achievementID);
        }
        else
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "想要再挑战一次吗？", task.achievementID);
            }, "这个答案不对呢~", task.achievementID);
        }
    }

    public void Z_BtnClick_Skip()
    {
        // SeeAdCallBack receives whether the ad was watched.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(task.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            isGameOver = true;
            HCUtils.Hide(skipButton.gameObject);
            for (int i = 0; i < rightAnswer.Length; i++)
            {
                // Copies the answer into result so the shown digits match it.
                result[i] = rightAnswer[i];
            }
            for (int i = 0; i < item.Count; i++)
            {
                item[i].SetImage(sp_Num[result[i]]);
            }
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => { CloseWindow(); task.CompleteTask(Vector3.zero); }, task.achievementID);
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }

    private bool IsWin()
    {
        for (int i = 0; i < rightAnswer.Length; i++)
        {
            if (result[i] != rightAnswer[i])
            {
                return false;
            }
        }

        return true;
    }

    private void GameAgain()
    {
        HCUtils.Show(skipButton.gameObject);
        for (int i = 0; i < item.Count; i++)
        {
            item[i].InitItem(this, i, sp_Num[0]);
        }

        for (int i = 0; i < rightAnswer.Length; i++)
        {
            result[i] = 0;
        }
        isGameOver = false;
    }

    private void CloseGame()
    {
        // Fails the task before closing the panel.
        task.TaskManualFail();
        CloseWindow();
    }
}
