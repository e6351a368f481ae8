/*
 * Implements a four-digit combination panel: each dial button steps its digit image forward, and
 * when all four dials match password, the panel locks its input, shows the success popup and, when
 * that closes, opens the chest on the linked task. A skip button, shown 0.35 s after opening,
 * plays an ad whose successful callback takes the same success path without solving the puzzle.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TC_Game5_ShenFanGouXiang_DH : BaseGamePanel
{
    [Header("四个数字图片数组")]
    public GameObject[] nums1;
    public GameObject[] nums2;
    public GameObject[] nums3;
    public GameObject[] nums4;

    /// <summary>
    /// Filled in Start from the four inspector arrays; each inner array needs 10 objects, one for
    /// each digit from 0 to 9.
    /// </summary>
    GameObject[][] nums = new GameObject[4][];

    [Header("四位数密码")]
    public int[] password = new int[4];

    /// <summary>
    /// Holds the current digit of each dial; every dial starts at 0.
    /// </summary>
    private int[] clickTimes = new int[4];

    public Button[] mima_buttons;

    public AT_TaskBase_SFGX_DH aT_TaskBase_SFGX_DH;
    public Button skipButton;

    void Start()
    {
        nums[0] = nums1;
        nums[1] = nums2;
        nums[2] = nums3;
        nums[3] = nums4;
    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
       skipButton.interactable = true;
        HCUtils.TimeTween(0.35f, null, () =>
        {
            HCUtils.Show(skipButton.gameObject);
        });
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    public void Z_ClickMiMa(int index)
    {
        HCUtils.Hide(nums[index][clickTimes[index]]);

        // Steps the dial forward and wraps after 9: a dial at 9 hides image 9, shows image 0 and
        // resets to 0.
        if (clickTimes[index] < 9)
        {
            HCUtils.Show(nums[index][clickTimes[index] + 1]);
            clickTimes[index]++;
        }
        else
        {
            HCUtils.Show(nums[index][0]);
            clickTimes[index] = 0;
        }

        // Checked after every click, so the match is found on the click that sets the last correct
        // digit.
        if (clickTimes[0] == password[0] && clickTimes[1] == password[1] && clickTimes[2] == password[2] && clickTimes[3] == password[3])
        {
            HCUtils.Hide(skipButton.gameObject);
            for (int i = 0; i < mima_buttons.Length; i++)
            {
                mima_buttons[i].interactable = false;
            }

            // The buttons are locked first, so no click can change the dials during the 0.3 s
            // wait.
            HCUtils.TimeTween(0.3f, null, () =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    GameEnd();
                }, aT_TaskBase_SFGX_DH.achievementID);
            });
        }
    }

    private void GameEnd()
    {
        aT_TaskBase_SFGX_DH.OpenBaoXiang();
        CloseWindow();
    }

    public void Z_CopyNums()
    {
        Debug.Log("复制成功");
        MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow("复制成功", true);
        // Puts a fixed string on the system clipboard after showing the tip.
        GUIUtility.systemCopyBuffer = "100000001";
    }

    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_TaskBase_SFGX_DH.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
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

    private void SkipGame()
    {
        HCUtils.Hide(skipButton.gameObject);

        for (int i = 0; i < mima_buttons.Length; i++)
        {
            mima_buttons[i].interactable = false;
        }

        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            GameEnd();
        }, aT_TaskBase_SFGX_DH.achievementID);
    }
}
