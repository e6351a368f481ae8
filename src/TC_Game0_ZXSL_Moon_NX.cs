/*
 * A pop-up puzzle in which three clouds are pushed aside by clicks. OpenWindow stores a close
 * callback and scales the window in, then shows the close button. CloseWindow scales it out and
 * then runs the callback. Each cloud click slides that cloud 20 units (clouds 0 and 1 right, cloud
 * 2 left), and the cloud ignores clicks during the 0.2 s move. The puzzle is solved once clouds 0,
 * 1 and 2 have moved at least 4, 3 and 5 times. All clouds then stop taking clicks, and a success
 * window leads to closing and the panel's OverSmallTC.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game0_ZXSL_Moon_NX : MonoBehaviour
{
    public GameObject obj_Main;
    public GameObject obj_Zhezhao;
    public GameObject obj_Close;
    
    
    [Space(20)]
    public Transform[] yun;
    public Image[] yunImage;
    
    
    public TC_Game0_ZXSL_NX tC_Game0_ZXSL_NX;

    System.Action closeAc;

    /// <summary>
    /// Completed moves per cloud. They are counted in the tween callback, and a cloud ignores
    /// clicks while it moves.
    /// </summary>
    int[] clickCount = new int[3];
    int dir;
    bool solved;

    public void OpenWindow(System.Action ac)
    {
        // The close button stays hidden until the scale-in finishes.
        HCUtils.Hide(obj_Close);
        closeAc = ac;

        HCUtils.Show(obj_Main);
        HCUtils.Show(obj_Zhezhao);

        obj_Main.transform.localScale = Vector3.zero;
        obj_Main.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack)
            .OnComplete(() => { HCUtils.Show(obj_Close); });
    }

    public void CloseWindow()
    {
        HCUtils.Hide(obj_Close);

        obj_Main.transform.DOScale(0, 0.23f).SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                closeAc?.Invoke();

                HCUtils.Hide(obj_Main);
                HCUtils.Hide(obj_Zhezhao);
            });
    }

    public void Z_ClickYun(int index)
    {
        if (index < 2)
        {
            dir = 1;
        }
        else
        {
            dir = -1;
        }

        yunImage[index].raycastTarget = false;
        yun[index].transform.DOBlendableLocalMoveBy(new Vector2(20 * dir, 0), 0.2f).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                clickCount[index]++;
                // Once solved, a move that finishes late still counts but leaves its cloud
                // unclickable.
                if (solved)
                {
                    return;
                }
                yunImage[index].raycastTarget = true;

                if (clickCount[0] >= 4 && clickCount[1] >= 3 && clickCount[2] >= 5)
                {
                    solved = true;
                    for (int i = 0; i < yunImage.Length; i++)
                    {
                        yunImage[i].raycastTarget = false;
                    }

                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow((() =>
                    {
                        CloseWindow();
                        
                        
                        // OverSmallTC runs after 0.25 s, just after the 0.23 s close animation.
                        HCUtils.TimeTween(0.25f, null,  () =>
                        {
                            tC_Game0_ZXSL_NX.OverSmallTC();
                        });
                        
                    }));
                }
            });
    }
}
