/*
 * Runs a fish-catching task. Once started, Update brings out a random fish every 8 to 14 seconds
 * with a splash, and each click on the showing fish counts once. A click on the float, which takes
 * effect after a one-second delay, also counts. The task completes when eight fish have been
 * clicked and the float has been clicked, in either order. Each fish's animation event calls
 * PlayOnceSprite(true), which splashes and clears the current fish when it escapes unclicked.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_MZJZ_HGSPB : AT_IssueTask
{
    bool isGameRun;

    public List<AT_TaskItem_HGSPB> fishs = new List<AT_TaskItem_HGSPB>();

    float show_time;

    bool isClick;

    int fishNum;

    bool isClickYuFu;

    public ElementContent clickYuFu;

    public HCUvPlay_Sprite sprite_comp;

    AT_TaskItem_HGSPB fish;

    float d_t;

    public override void InitTask()
    {
        finishElement.isInit = true;
        ChangeATElementState(true);
        // Set to 9, which equals the eight fish clicks plus the one float click counted below.
        setCount = 9;
        triggerEle.InitTriggerState(finishElement, this, true);

        triggerEle.ElementContent.SetL_ClickAction(ClickTriggerEle);
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        isGameRun = true;
        // The first fish appears 3 seconds after start; Update draws the later gaps.
        show_time = 3;
        for (int i = 0; i < fishs.Count; i++)
        {
            fishs[i].ElementContent.SetL_ClickAction(() =>
            {
                // isClick stops a second count on the same appearance, and a null fish means it
                // already escaped through PlayOnceSprite(true).
                if (isClick || fish == null)
                {
                    return;
                }
                isClick = true;
                Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
                fishNum++;
                // The count includes the float once it is clicked. Example: the float click makes
                // nowCount 1, then the first fish gives fishNum 1; because 1 > 0, nowCount becomes
                // 2. Without the float, 0 > 0 is false and nowCount becomes 1.
                nowCount = nowCount > fishNum - 1 ? fishNum + 1 : fishNum;
                MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
                chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
                fish.ShowEffect();
                HCUtils.Hide(fish.MainObj);
                fish.isClickHide = true;
                // Spawning stops at eight fish, and completion waits for the float click if it has
                // not happened yet.
                if (fishNum >= 8)
                {
                    isGameRun = false;
                    if (isClickYuFu)
                    {
                        CompleteTask(Vector3.zero);
                    }
                }
            });
        }

        clickYuFu.SetL_ClickAction(() =>
        {
            // The float's first child must carry the DragonBones armature.
            DragonBones.UnityArmatureComponent comp = clickYuFu.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>();
            comp.animation.Play("02", -1);
            clickYuFu.SetBoxState(false);
            // The count and any completion wait 1 second, while animation 02 plays, before
            // switching back to 01.
            HCUtils.TimeTween(1f, null,() =>
            {
                isClickYuFu = true;
                nowCount++;
                MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
                chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
                comp.animation.Play("01", -1);
                if (fishNum >= 8)
                {
                    CompleteTask(Vector3.zero);
                }
            });
        });
    }

    public void PlayOnceSprite(bool isOver = false)
    {
        MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_ShuiHua_HGSPB");
        // The splash is placed at the current fish's local position, so fish must be set when this
        // runs.
        sprite_comp.transform.localPosition = new Vector3(fish.transform.localPosition.x, fish.transform.localPosition.y, 0);
        HCUtils.Show(sprite_comp.transform);
        sprite_comp.Play();
        if (isOver)
        {
            // Clearing fish makes later clicks on the escaped fish return early.
            fish = null;
        }
        HCUtils.TimeTween(1f, null,() =>
        {
            HCUtils.Hide(sprite_comp.transform);
        });
    }

    private void PlayMoveAnim()
    {
        HCUtils.Show(fish.transform);
        HCUtils.Show(fish.MainObj);
        fish.PlayAnimation(this);
    }

    private void Update()
    {
        if (!isGameRun)
        {
            return;
        }
        d_t += Time.deltaTime;
        if(d_t > show_time)
        {
            // The int overload of Random.Range excludes 15, so the gaps are 8 to 14 seconds.
            show_time = Random.Range(8, 15);
            d_t = 0;
            // The same fish can be picked again. Its hide flag and isClick are reset for each new
            // appearance.
            int id = Random.Range(0, fishs.Count);
            fish = fishs[id];
            fish.isClickHide = false;
            isClick = false;
            PlayOnceSprite();
            PlayMoveAnim();
        }
    }
}
