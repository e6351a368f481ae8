/*
 * Door panel. The fifth click on the white area swaps door 0 for door 1. The open button closes
 * this panel and opens game panel 5 after 0.35 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game4_NMBDoor_NX : BaseGamePanel
{
    [Space(20)] public GameObject[] doors;

    private int clickCount;

    public void Z_ClickWhite()
    {
        clickCount++;
        // Only the fifth click triggers the swap; later clicks change nothing.
        if (clickCount == 5)
        {
            HCUtils.Hide(doors[0]);
            HCUtils.Show(doors[1]);
        }
    }

    public void Z_ClickOpen()
    {
        CloseWindow();
        HCUtils.TimeTween(0.35f, null, () => { MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(5); });
    }
}
