/*
 * Makes a sprite twinkle endlessly: each loop fades its alpha to 0.3 over 1.5 seconds, then back
 * to 1 over toLighttimer seconds, with linear easing.
 */
using UnityEngine;
using DG.Tweening;

public class StarsBuling_FHGZ : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    public float toLighttimer;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        Sequence sq = DOTween.Sequence();

        sq.Insert(0, spriteRenderer.DOFade(0.3f, 1.5f));
        sq.Insert(1.5f, spriteRenderer.DOFade(1, toLighttimer));
        sq.SetLoops(-1).SetEase(Ease.Linear);
    }
}
