/*
 * Reward object shown when a task is completed. Show runs only after InitTask has set isInit. It
 * pops MainObj in from zero scale while the content sits at 0.6 scale. When glow sprites are
 * given, it builds two extra sprites behind the content: a rotating glow and a static background.
 * KillTween stops the endless glow rotation once the item has been taken.
 */
using UnityEngine;
using DG.Tweening;
using HorizonConfig;
public class AT_CollectElement : IElmement
{
    [InspectorAddTileAndStyleAttribute("背景光，0光 1bg,按需添加。若为TopElement，则此物体层级设为302层")]
    public Sprite[] sprites_guang;//0光 1bg,按需添加
    public bool isInit = false;//是否已经经过初始化
                          
    public virtual void Hide()
    {
        MainObj.Hide();
    }

    public Tween tween;//光旋转动画
    public virtual void Show()
    {
        // isInit is false until InitTask runs, so a Show call before that leaves the object
        // hidden.
        if (!isInit)
            return;
        MainObj.transform.localScale = Vector3.zero;
        ElementContent.transform.localScale = Vector3.one * 0.6f;
        MainObj.Show();
        MainObj.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack);

        // An empty array skips the glow entirely, and only the pop-in animation plays.
        if (sprites_guang.Length == 0)
            return;
        try
        {
            GameObject guang = new GameObject("guang");
            guang.transform.parent = MainObj.transform;
            guang.transform.localPosition = Vector3.zero;
            guang.transform.localScale = Vector3.one * size_guang;
            SpriteRenderer sr_guang = guang.AddComponent<SpriteRenderer>();
            sr_guang.sprite = sprites_guang[0];
            sr_guang.color = color_Guang;
            sr_guang.sortingLayerName = "Game";
            // The glow sorts one below the content sprite. For example, a content order of 10 puts
            // the glow at 9 and the background at 8.
            sr_guang.sortingOrder = MainObj.transform.Find("content").GetComponent<SpriteRenderer>().sortingOrder - 1;

            // A loop count of -1 with Restart spins the glow 360 degrees every 1.5 seconds until
            // KillTween is called.
            tween = guang.transform.DORotate(Vector3.forward * 360, 1.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);//设置动画

            GameObject guang_bg = new GameObject("guang_bg");
            guang_bg.transform.parent = MainObj.transform;
            guang_bg.transform.localPosition = Vector3.zero;
            guang_bg.transform.localScale = Vector3.one * size_guang;
            SpriteRenderer sr_guang_bg = guang_bg.AddComponent<SpriteRenderer>();
            sr_guang_bg.sprite = sprites_guang[1];
            sr_guang_bg.color = color_bg;
            sr_guang_bg.sortingLayerName = "Game";
            sr_guang_bg.sortingOrder = MainObj.transform.Find("content").GetComponent<SpriteRenderer>().sortingOrder - 2;

            // After 0.1 seconds both glow objects are toggled off and on again so that their state
            // refreshes.
            HCUtils.TimeTween(0.1f, null, () =>
            {
                guang.Hide();
                guang.Show();//隐藏显示，刷新状态
                guang_bg.Hide();
                guang_bg.Show();//隐藏显示，刷新状态
            });
        }
        catch
        {
            Debug.Log("不需要光背景");
        }
        
    }
    public void KillTween()
    {
        if (tween != null)
            tween.Kill();
    }



    [InspectorAddTileAndStyleAttribute("背景光的Scale，一般为0.8")]
    public float size_guang = 0.8f;
    public Color color_Guang = new Color(255 / 255.0f, 140 / 255.0f, 0 / 255.0f, 255 / 255.0f);
    public Color color_bg = new Color(255 / 255.0f, 213 / 255.0f, 81 / 255.0f, 255 / 255.0f);
}
