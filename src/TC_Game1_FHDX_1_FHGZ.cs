/*
 * Drives a room-to-room maze panel. Rooms form a tree whose parents GetLastRoom gives. Moving
 * forward or back fades a mask image in, swaps the active rooms at full opacity, then fades back
 * out. The book item appears only in room 16 and becomes clickable once the fade ends. A skip
 * button, offered while flag 7 of the saved completion list is unset, plays an ad and on success
 * collects the book and moves on to panel 3.
 */
using UnityEngine;
using DG.Tweening;
using DG.DemiLib;
using UnityEngine.UI;

public class TC_Game1_FHDX_1_FHGZ : BaseGamePanel
{
    [Space(20)]
    public Sprite opendoorSprite;

    public AT_IssueTask_FHDX_FHGZ aT_IssueTask_FHDX_FHGZ;

    public GameObject[] rooms;
    public Image mask;//过度条
    public GameObject louti;
    public AT_TaskItem book;

    public Button skipButton;

    int currentIndex;
    /// <summary>
    /// Parent of the current room, or -1 before any room has been opened, which BackToLastRoom
    /// treats as nothing to return to.
    /// </summary>
    private int lastIndex = -1;//上一个房间

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);

        // The button is made interactable again on every open; it is shown only if saved flag 7 is
        // unset.
        skipButton.interactable = true;
        if (!MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[7])
        {
            HCUtils.TimeTween(0.35f, null, () => {
                HCUtils.Show(skipButton.gameObject);
            });
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }

    }

    /// <summary>
    /// 开门, 进入下一个房间
    /// </summary>
    public void OpenNextRoom(int index)
    {
        MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_OpenDoor_FHGZ");
        HCUtils.Show(mask.gameObject);
        // The book's collider is off during the fade and is turned back on only after the fade out
        // in room 16.
        if (book.ElementContent.Box2D.enabled)
        {
            book.ElementContent.SetBoxState(false);
        }

        mask.DOFade(1f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
            HCUtils.Show(rooms[index]);
            lastIndex = GetLastRoom(index);
            // The room hidden is the parent of the target, not whichever room was showing: opening
            // 17 hides room 7.
            HCUtils.Hide(rooms[lastIndex]);
            currentIndex = index;
            if (currentIndex != 0)
            {
                HCUtils.Show(louti);
            }
            if (currentIndex == 16)
            {
                HCUtils.Show(book.gameObject);
            }
        });
        // Both fades start together; the 0.5 second delay makes the fade out begin just as the
        // fade in ends, after the rooms are swapped.
        mask.DOFade(0f, 0.5f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(() => {
            HCUtils.Hide(mask.gameObject);
            if (currentIndex == 16)
            {
                book.ElementContent.SetBoxState(true);
            }
        });
    }


    /// <summary>
    /// 返回上一个房间
    /// </summary>
    public void BackToLastRoom()
    {
        if (lastIndex <= -1)//没有可返回的房间
        {
            return;
        }
        if (currentIndex == 0)//第一个房间无法返回
        {
            return;
        }
        HCUtils.Show(mask.gameObject);
        if (book.ElementContent.Box2D.enabled)
        {
            book.ElementContent.SetBoxState(false);
        }
        mask.DOFade(1f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
            HCUtils.Show(rooms[lastIndex]);
            HCUtils.Hide(rooms[currentIndex]);
            currentIndex = lastIndex;
            // Back steps walk up the tree one parent at a time: from 17 to 7, then 2, then 0,
            // where lastIndex becomes 0 and the currentIndex check stops further steps.
            lastIndex = GetLastRoom(currentIndex);
            if (currentIndex == 0)
            {
                HCUtils.Hide(louti);
            }
            if (currentIndex != 16)
            {
                HCUtils.Hide(book.gameObject);
            }
        });
        mask.DOFade(0f, 0.5f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(() => {
            HCUtils.Hide(mask.gameObject);
        });
    }




    /// <summary>
    /// 获取上一个房间
    /// </summary>
    private int GetLastRoom(int index)
    {
        // Room 0 and rooms 1 to 3 map to 0; indices past 21 give -1.
        if (index <= 3)
        {
            return 0;
        }
        else if (index == 4 || index == 5)
        {
            return 1;
        }
        else if (index == 6 || index == 7 || index == 8)
        {
            return 2;
        }
        else if (index == 9 || index == 10 || index == 11)
        {
            return 3;
        }
        else if (index == 12 || index == 13 || index == 14)
        {
            return 4;
        }
        else if (index == 15 || index == 16)
        {
            return 6;//隔过几个没有延伸出去，例5  7
        }
        else if (index == 17)
        {
            return 7;
        }
        else if (index == 18)
        {
            return 9;
        }
        else if (index == 19 || index == 20)
        {
            return 11;
        }
        else if (index == 21)
        {
            return 19;
        }
        else
            return -1;

    }
    public void Z_ClickOpenDoor()
    {
        HCUtils.Show(mask.gameObject);
        CloseWindow();//_1 只负责关面板
        HCUtils.TimeTween(0.36f, null, () => {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
        });

        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }

    }//点击开门，关掉面板，计时器打开3号面板

    public void OpenChuFa()
    {
        aT_IssueTask_FHDX_FHGZ.elementContent.SetBoxState(true);
    }

    void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 13, 0);
    }

    void SeeAdCallBack(bool f)
    {
        if (f)
        {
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

    void SkipGame()
    {
        book.ElementContent.Click();//书还没找到时如点击一般收下（找到后已关闭点击）
        Z_ClickOpenDoor();
    }
}
