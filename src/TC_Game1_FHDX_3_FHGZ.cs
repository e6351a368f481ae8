/*
 * Drives a copy-three-logos panel. Opening it sets the linked task's currentIndex to 3, each logo
 * tap dims it, and after three taps the logos stop taking input and the door turns clickable with
 * its open sprite. Tapping the door, or a successful skip ad while saved flag 7 is unset, closes
 * this panel and opens panel 4 after 0.36 seconds.
 */
using UnityEngine;
using DG.Tweening;
using DG.DemiLib;
using UnityEngine.UI;

public class TC_Game1_FHDX_3_FHGZ : BaseGamePanel
{

    [Space(20)]
    public Image[] images_fuzhi;
    public Image doorImg;
    public Sprite opendoorSprite;

    public AT_IssueTask_FHDX_FHGZ aT_IssueTask_FHDX_FHGZ;

    public Button skipButton;

    /// <summary>
    /// Counts logo taps; only the exact value 3 unlocks the door.
    /// </summary>
    int rightTimes;
    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        aT_IssueTask_FHDX_FHGZ.currentIndex = 3;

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
    /// 复制
    /// </summary>
    public void Z_ClickFuZhi(Image img)
    {
        HCUtils.SetAlpha(img, 0.3f);
        rightTimes++;
        if (rightTimes == 3)

        {
            for (int i = 0; i < images_fuzhi.Length; i++)
            {
                images_fuzhi[i].raycastTarget = false; //复制结束后复制透明的logo关闭射线检测，出现可点击的门的logo
            }
            doorImg.raycastTarget = true;
            doorImg.sprite = opendoorSprite;
            // The skip button is hidden once the door is unlocked, since the door now gives the
            // same exit SkipGame would.
            if (skipButton.gameObject.activeSelf)
            {
                HCUtils.Hide(skipButton.gameObject);
            }
        }
    }
    /// <summary>
    /// 打开门的过度
    /// </summary>
    public void Z_ClickOpenDoor()
    {
        // Door input is turned off first so a second tap during the close cannot request panel 4
        // again.
        doorImg.raycastTarget = false;
        CloseWindow();
        HCUtils.TimeTween(0.36f, null, () => {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(4);
        });

        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    /// <summary>
    /// 出发篇章2感叹
    /// </summary>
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
        Z_ClickOpenDoor();
    }
}
