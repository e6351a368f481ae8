/*
 * Plays a frog-calling round. The six frog indices are shuffled, and three seconds after setup
 * each frog in turn shows its calling sprite and chat for three seconds before the next. Tapping
 * the calling frog during the fourth call wins; any other tap, or running past the last frog,
 * fails the task.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.DemiLib;


public class AT_IssueTask_JC_HGSPB : AT_IssueTask
{
    public AT_IssueTask_LS_HGSPB ls_comp;

    public List<Sprite> sprites1;
    public List<Sprite> sprites2;
    public List<Transform> chats;

    protected override void InitATItem()
    {
        base.InitATItem();

        this.RandomArrayOrder<int>(forgIdxs);

        HCUtils.TimeTween(3, null, () => { //每波间隔时间
            ShowChat(0);
        });
    }

    int currentIdx = 0;
    bool isClick;
    bool isOver;

    int whichOne;
    Tween tween;
    void ShowChat(int idx)
    {
        if (isOver)
        {
            return;
        }
        try
        {
            currentIdx = idx;
            // whichOne counts calls started, so the win check only passes while the fourth frog,
            // currentIdx 3, is calling.
            whichOne++;
            MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_QingWaJiao_HGSPB");
            SpriteRenderer spriteR_comp = ATelements[forgIdxs[idx]].ElementContent.GetComponent<SpriteRenderer>();
            spriteR_comp.sprite = sprites2[forgIdxs[idx]];
            HCUtils.Show(chats[forgIdxs[idx]]); //当中叫青蛙声时出现对话
                tween = HCUtils.TimeTween(3, null, () => { //每个对话几秒之后消失
                    spriteR_comp.sprite = sprites1[forgIdxs[idx]];
                    HCUtils.Hide(chats[forgIdxs[idx]]);
                    ShowChat(idx + 1);
                });
        }
        catch
        {
            // After the sixth frog, forgIdxs[6] is out of range; the exception lands here and ends
            // the round as a failure.
            isOver = true;
            TaskManualFail();
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isOver)
        {
            return;
        }
        isClick = true;
        // Killing the pending timer stops the chain so no further frog calls after a tap.
        tween.Kill(false);
        HCUtils.Hide(chats[forgIdxs[currentIdx]]); //点击之后关掉对话
        if (clickItemIndex == forgIdxs[currentIdx] && whichOne == 4)
        {
            base.ClickAchieveItem(clickItemIndex);
            isOver = true;
            if (currentIdx >= 3)
            {
                CompleteTask(Vector3.zero);
            }
        }
        else
        {
            isOver = true;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => {
                TaskManualFail();
            }, "不是那只青蛙。", achievementID);
        }
    }


    int[] forgIdxs = new int[6] { 0, 1, 2, 3, 4, 5 };

    /// <summary>
    /// Fisher–Yates shuffle in place: each position from the end swaps with a random index at or
    /// before it.
    /// </summary>
    private void RandomArrayOrder<T>(T[] a)
    {
        System.Random ran = new System.Random();
        for (int i = a.Length - 1; i > 0; i--)
        {
            int r = ran.Next(i + 1);
            T t = a[r];
            a[r] = a[i];
            a[i] = t;
        }
    }
}
