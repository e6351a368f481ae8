/*
 * A five-wheel combination lock. Start maps the flat nums array into a 5 by 10 grid, with digit j
 * of wheel i at nums[i*10+j]. Each click on a wheel hides its current digit and shows the next
 * one, wrapping from 9 to 0. Reaching 8, 6, 6, 3, 0 disables clicks on di_Img and, after 0.2 s,
 * opens a success window that closes the panel and completes the task.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game1_YXLP_NX : BaseGamePanel
{
    [Space(20)] public Image[] di_Img;
    public GameObject[] nums;
    private GameObject[,] _nums = new GameObject[5, 10];
    private int[] nowIndex = new int[5];

    public AT_IssueTask_YXLP_NX aT_IssueTask_YXLP_NX;

    private void Start()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                // nums needs at least 50 entries. For example, wheel 2, digit 3 is nums[23].
                _nums[i, j] = nums[(i * 10 + j)];
            }
        }
    }

    public void Z_ClickNums(int index)
    {
        if (nowIndex[index] < 9)
        {
            HCUtils.Hide(_nums[index, nowIndex[index]]);
            HCUtils.Show(_nums[index, nowIndex[index] + 1]);
            nowIndex[index]++;
        }
        else
        {
            HCUtils.Hide(_nums[index, 9]);
            HCUtils.Show(_nums[index, 0]);
            nowIndex[index] = 0;
        }

        // Wheel 4 must read 0, its starting value, so it can be left untouched or turned a full
        // ten clicks.
        if (nowIndex[0] == 8 && nowIndex[1] == 6 && nowIndex[2] == 6 && nowIndex[3] == 3 && nowIndex[4] == 0)
        {
            for (int i = 0; i < di_Img.Length; i++)
            {
                di_Img[i].raycastTarget = false;
            }

            HCUtils.TimeTween(0.2f, null, () =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    CloseWindow();
                    aT_IssueTask_YXLP_NX.CompleteTask(Vector3.zero);
                }, aT_IssueTask_YXLP_NX.achievementID);
            });
        }
    }
}
