/*
 * Runs a key-search task. Element 0 is routed to ClickBZP and the other elements to
 * ClickAchieveItem. The public ClickXRZ plays a Spine animation each time it is called, and when
 * the third play ends, one of two objs is dropped at random. Only objs[1] sets isClick and reveals
 * yaoshi, while objs[0] opens the fail window. Until isClick is set, clicks on element 0 only make
 * it speak; after that they go to ClickAchieveItem(0).
 */
using DG.Tweening;
using System;
using UnityEngine;
using Spine;
using AnimationState = Spine.AnimationState;
using Spine.Unity;

public class AT_IssueTask_HTMY_HYS : AT_IssueTask
{
    [Space(20)]
    public bool isClick;
    /// <summary>
    /// Counts finished xrz animations. ShowProp acts only when this count is exactly 3, so any
    /// later plays do nothing.
    /// </summary>
    private int clickCount;

    public ElementContent xrz;
    public GameObject[] objs;
    public GameObject yaoshi;
    public SkeletonAnimation skeletonAnimation;

    private bool isPlayOne;

    public override void InitTask()
    {
        base.InitTask();
        // yaoshi stays hidden until objs[1] is picked in ShowProp.
        HCUtils.Hide(yaoshi);
    }

    protected override void InitATItem()
    {
        xrz.SetBoxState(true);
        // Element 0 goes to ClickBZP rather than ClickAchieveItem, so it can refuse until isClick
        // is true.
        ATelements[0].ElementContent.SetL_ClickAction(() => ClickBZP());
        for (int i = 1; i < ATelements.Count; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);
            ATelements[i].InitControlAndID(this);
            // Copying the index keeps each lambda bound to its own element instead of the loop
            // variable.
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(() => ClickAchieveItem(temp));
        }
    }

    private void ClickBZP()
    {
        if (isClick)
        {
            ClickAchieveItem(0);
        }
        else
        {
            ((AT_TaskItem_HTMY_HYS)ATelements[0]).chatStr = "我的钥匙放在仙人掌下面了。";
            ((AT_TaskItem_HTMY_HYS)ATelements[0]).ShowChat();
            return;
        }
    }

    public void ClickXRZ()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        skeletonAnimation.AnimationState.SetAnimation(1, "animation", false);
        // For 0.7 s, xrz's box is off and the animation runs at double speed. At the end, the box
        // is back on, the animation is frozen at timeScale 0 and ShowProp counts this play.
        HCUtils.TimeTween(0.7f, () =>
        {
            xrz.SetBoxState(false);
            skeletonAnimation.timeScale = 2;
        }, () =>
        {
            xrz.SetBoxState(true);
            skeletonAnimation.timeScale = 0;
            ShowProp();
        });
    }

    private void ShowProp()
    {
        clickCount++;
        if (clickCount == 3)
        {
            // Random.Range with int bounds excludes the maximum, so tempIndex is 0 or 1.
            int tempIndex = UnityEngine.Random.Range(0, 2);
            HCUtils.Show(objs[tempIndex]);
            // The chosen obj drops to local y -2.42 over 0.5 s and then shrinks to nothing over
            // 0.5 s; only after both tweens does the outcome apply.
            objs[tempIndex].transform.DOLocalMoveY(-2.42f, 0.5f).OnComplete(() =>
            {
                objs[tempIndex].transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    // Only index 1 succeeds. From then on, ClickBZP forwards element 0 to
                    // ClickAchieveItem.
                    if(tempIndex==1)
                    {
                        isClick = true;
                        ((AT_TaskItem_HTMY_HYS)ATelements[0]).chatStr = "太好了，钥匙找到了。";
                        ((AT_TaskItem_HTMY_HYS)ATelements[0]).ShowChat();
                        HCUtils.Show(yaoshi);
                    }
                    else
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail
                         , "当包租婆没有了钥匙，就不算是土豪了", achievementID);
                        ((AT_TaskItem_HTMY_HYS)ATelements[0]).chatStr = "钥匙还是没找到。";
                        ((AT_TaskItem_HTMY_HYS)ATelements[0]).ShowChat();
                    }
                });
            });
        }
    }
}
