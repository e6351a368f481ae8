/*
 * Animated toast tip on a prefab: Awake finds its parts by the child names main, img and txt and
 * hides the tip. OpenWindow either plays the full intro, growing the backing and typing the text,
 * or, when a tip is already showing, kills it and shows the new text at once. Both paths then
 * hold, slide up 100 units while fading out, and hide. isPlayAm marks a tip in progress and is
 * cleared when a sequence completes or by CloseWindow.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 此脚本在Prefab上,Canvas的名字不可修改 挂在最上层
/// </summary>
public class TipsFcService : MonoBehaviour
{
    GameObject mainObj;
    RectTransform mainRTran;
    CanvasGroup mainCG;
    Text content;
    Image diImage;
    RectTransform diRTran;
    public float showDuration = 2f;
    bool isPlayAm = false;

    Sequence amSeq;

    public void Awake()
    {
        mainObj = transform.Find("main").gameObject;
        mainRTran = mainObj.GetComponent<RectTransform>();
        mainCG = mainObj.GetComponent<CanvasGroup>();
        diImage = mainRTran.Find("img").GetComponent<Image>();
        diRTran = mainRTran.Find("img").GetComponent<RectTransform>();
        content = diRTran.Find("txt").GetComponent<Text>();
        HCUtils.Hide(mainObj);
    }

    public void OpenWindow(string _content, bool isOpenRaycast = true)
    {
        // True lets the tip block clicks to UI beneath it; the setting persists, and the offset
        // overload leaves it unchanged.
        mainCG.blocksRaycasts = isOpenRaycast;
        if (!isPlayAm)
        {   

            isPlayAm = true;
            if (amSeq != null)
            {
                amSeq.Kill(false);
            }
            mainCG.alpha = 1;
            // Vector3.right gives scale (1, 0, 0), so the backing starts flat and the first tween
            // grows its height to 1.
            diRTran.localScale = Vector3.right;
            content.text = "";
            mainRTran.anchoredPosition = Vector2.zero;
            HCUtils.Show(mainObj);
            amSeq = DOTween.Sequence();
            amSeq.Insert(0, diRTran.DOScaleY(1, 0.3f).SetEase(Ease.OutBack));
            amSeq.Insert(0.4f, content.DOText(_content, 0.7f));
            // Timeline with the default showDuration of 2: the backing grows from 0 to 0.3 s, the
            // text types from 0.4 to 1.1 s, the exit slide and fade run from 3.1 to 3.6 s, then
            // OnComplete hides the tip.
            amSeq.Insert(1.1f + showDuration, mainRTran.DOAnchorPosY(100, 0.5f));
            amSeq.Insert(1.1f + showDuration, DOTween.To(() => { return mainCG.alpha; }, (value) => { mainCG.alpha = value; }, 0, 0.5f));
            amSeq.OnComplete(() =>
            {
                isPlayAm = false;
                HCUtils.Hide(mainObj);
            });
        }
        else
        {   
            if (amSeq != null)
            {
                // Kill(false) does not complete the old sequence, so its OnComplete never runs and
                // isPlayAm stays true until the new sequence finishes.
                amSeq.Kill(false);
            }
            diRTran.localScale = Vector3.one;
            content.text = _content;
            mainRTran.anchoredPosition = Vector3.zero;
            mainCG.alpha = 1;
            HCUtils.Show(mainObj);
            amSeq = DOTween.Sequence();
            // Here the text is already complete, so the exit starts after showDuration alone, from
            // 2 to 2.5 s by default.
            amSeq.Insert(showDuration, mainRTran.DOAnchorPosY(100, 0.5f));
            amSeq.Insert(showDuration, DOTween.To(() => { return mainCG.alpha; }, (value) => { mainCG.alpha = value; }, 0, 0.5f));
            amSeq.OnComplete(() =>
            {
                isPlayAm = false;
                HCUtils.Hide(mainObj);
            });
        }
    }
    /// <summary>
    /// Same flow as the other overload, shifted up by _offsetY, with the exit rising to _offsetY +
    /// 100; raycast blocking is left as it was.
    /// </summary>
    public void OpenWindow(string _content, float _offsetY)
    {
        if (!isPlayAm)
        {
            isPlayAm = true;
            if (amSeq != null)
            {
                amSeq.Kill(false);
            }
            mainCG.alpha = 1;
            diRTran.localScale = Vector3.right;
            content.text = "";
            mainRTran.anchoredPosition = Vector2.up * _offsetY;
            HCUtils.Show(mainObj);
            amSeq = DOTween.Sequence();
            amSeq.Insert(0, diRTran.DOScaleY(1, 0.3f).SetEase(Ease.OutBack));
            amSeq.Insert(0.4f, content.DOText(_content, 0.7f));
            amSeq.Insert(1.1f + showDuration, mainRTran.DOAnchorPosY(_offsetY + 100, 0.5f));
            amSeq.Insert(1.1f + showDuration, DOTween.To(() => { return mainCG.alpha; }, (value) => { mainCG.alpha = value; }, 0, 0.5f));
            amSeq.OnComplete(() =>
            {
                isPlayAm = false;
                HCUtils.Hide(mainObj);
            });
        }
        else
        {
            if (amSeq != null)
            {
                amSeq.Kill(false);
            }
            diRTran.localScale = Vector3.one;
            content.text = _content;
            mainRTran.anchoredPosition = Vector2.up * _offsetY;
            mainCG.alpha = 1;
            HCUtils.Show(mainObj);
            amSeq = DOTween.Sequence();
            amSeq.Insert(showDuration, mainRTran.DOAnchorPosY(_offsetY + 100, 0.5f));
            amSeq.Insert(showDuration, DOTween.To(() => { return mainCG.alpha; }, (value) => { mainCG.alpha = value; }, 0, 0.5f));
            amSeq.OnComplete(() =>
            {
                isPlayAm = false;
                HCUtils.Hide(mainObj);
            });
        }
    }

    public void CloseWindow()
    {
        // Stopping without completing skips OnComplete, so hiding and clearing the flag are done
        // here directly.
        if (amSeq != null)
        {
            amSeq.Kill(false);
        }
        HCUtils.Hide(mainObj);
        isPlayAm = false;
    }
}
