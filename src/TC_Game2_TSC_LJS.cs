using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱密码锁(GameTC2)：每位数字点击后 0~9 循环，与横幅上的密码一致时打开宝箱；看完广告可跳过
/// </summary>
public class TC_Game2_TSC_LJS : BaseGamePanel
{
    public List<Sprite> sp_Num = new List<Sprite>();
    public Image[] img_Nums;
    [Header("四位数密码")]
    public int[] password = new int[4];
    public Button skipButton;
    public AT_IssueTask_TSC_LJS aT_IssueTask_TSC_LJS;

    [HideInInspector]
    public bool isInOpen;
    private int[] nums = new int[4];
    private bool isGameOver;

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        isInOpen = true;
        if (!isGameOver)
        {
            HCUtils.TimeTween(0.35f, null, () => { HCUtils.Show(skipButton.gameObject); });
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        isInOpen = false;
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    public void Z_ClickMiMa(int index)
    {
        if (isGameOver) return;
        nums[index] = (nums[index] + 1) % 10;
        img_Nums[index].sprite = sp_Num[nums[index]];
        for (int i = 0; i < password.Length; i++)
        {
            if (nums[i] != password[i]) return;
        }
        GameEnd();
    }

    public void OnClickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_TSC_LJS.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            for (int i = 0; i < password.Length; i++)
            {
                nums[i] = password[i];
                img_Nums[i].sprite = sp_Num[nums[i]];
            }
            GameEnd();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }

    private void GameEnd()
    {
        isGameOver = true;
        HCUtils.Hide(skipButton.gameObject);
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_TSC_LJS.OpenBaoXiang();
        }, aT_IssueTask_TSC_LJS.achievementID);
    }
}
