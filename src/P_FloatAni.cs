/*
 * Floats the object up and down by _yOffset forever, 0.8 s each way with linear easing, using a
 * blendable relative move.
 */
using UnityEngine;
using DG.Tweening;

public class P_FloatAni : MonoBehaviour
{
    public float _yOffset;

    void Start()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Insert(0, transform.DOBlendableMoveBy(new Vector2(0, _yOffset), 0.8f, false));
        sequence.SetLoops(-1, LoopType.Yoyo);
        sequence.SetEase(Ease.Linear);
    }

    void Update()
    {

    }
}
