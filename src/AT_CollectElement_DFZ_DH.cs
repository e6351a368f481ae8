/*
 * Pops an element in by scaling its main object from zero to full size over 0.2 seconds with an
 * overshoot ease. It then adds two glow sprites behind the element's content: one spins a single
 * full turn in 1.5 seconds, and the other is a still background layer. The glow setup sits in a
 * try, so a missing sprite or content child only logs a message and the pop-in still happens.
 */
using UnityEngine;
using DG.Tweening;

public class AT_CollectElement_DFZ_DH : AT_CollectElement
{
    void Start()
    {

    }
    void Update()
    {

    }
    public override void Show()
    {
        MainObj.transform.localScale = Vector3.zero;
        ElementContent.transform.localScale = Vector3.one;
        HCUtils.Show(MainObj);
        MainObj.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        try
        {
            var guang = new GameObject("guang")
            {
                transform = { parent = MainObj.transform, localPosition = Vector3.zero,
                localScale = Vector3.one * 0.8f }
            };
            var _guang = guang.AddComponent<SpriteRenderer>();
            _guang.sprite = sprites_guang[0];
            _guang.sortingLayerName = "Game";
            // Sorted one step below the content child's renderer so the glow draws behind it; the
            // background layer further down goes two steps below.
            _guang.sortingOrder = MainObj.transform.Find("content").GetComponent<SpriteRenderer>().sortingOrder - 1;
            guang.transform.DORotate(Vector3.forward * 360, 1.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            var guang_bg = new GameObject("guang_bg")
            {
                transform = { parent = MainObj.transform, localPosition = Vector3.zero,
                localScale = Vector3.one * 0.8f }
            };
            var _guang_bg = guang_bg.AddComponent<SpriteRenderer>();
            _guang_bg.sprite = sprites_guang[1];
            _guang_bg.sortingLayerName = "Game";
            _guang_bg.sortingOrder = MainObj.transform.Find("content").GetComponent<SpriteRenderer>().sortingOrder - 2;
        }
        catch
        {
            Debug.Log("不需要光背景");
        }
    }
}
