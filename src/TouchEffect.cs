/*
 * Plays a short pop-up effect on a UI canvas wherever the player presses. Awake finds the child
 * named effect and the parent canvas. In the editor, Update reacts when the mouse button goes
 * down; elsewhere it reacts to the first touch. It maps the press to canvas-local coordinates,
 * moves the effect there and calls AmEffect, which restarts a DOTween sequence that fades and
 * scales the effect in, then out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TouchEffect: MonoBehaviour
{
    private RectTransform effectTran;
    private Image sr;
    private RectTransform canvasTran;

    private Canvas canvas;

    private Camera canvasCamera;
    
    public void Awake()
    {
        // Expects a child named effect carrying an Image; it starts at alpha0Color so nothing
        // shows before the first press.
        effectTran = transform.Find("effect").GetComponent<RectTransform>();
        sr = effectTran.GetComponent<Image>();
        sr.color = HCUtils.alpha0Color;
        
        // The parent must hold the Canvas; its RectTransform is the space that press points are
        // mapped into.
        canvasTran = transform.parent.GetComponent<RectTransform>();
        canvas = canvasTran.GetComponent<Canvas>();
        canvasCamera = Camera.main;
        
        sr.gameObject.Show();
    }

    private Vector2 pos = Vector2.zero;
    
    private void Update()
    {
        if (HCUtils.IsEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Moves the effect only when the screen point projects onto the canvas plane;
                // otherwise the effect plays at its previous position.
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasTran,
                        Input.mousePosition, canvasCamera, out pos))
                {
                    effectTran.anchoredPosition = pos;
                }

                // Zeroes local z so the effect sits in the canvas plane, for example (40, 80, 12)
                // becomes (40, 80, 0); anchoredPosition sets only x and y.
                effectTran.localPosition = effectTran.localPosition - Vector3.forward * effectTran.localPosition.z;
                
                AmEffect();
            }
        }
        else
        {
            // True on every frame that a finger is down, not only when it lands, so holding a
            // finger restarts the animation each frame at that finger's position.
            if(Input.touchCount>0)
            {
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasTran,
                        Input.GetTouch(0).position, canvasCamera, out pos))
                {
                    effectTran.anchoredPosition = pos;
                }
                
                effectTran.localPosition = effectTran.localPosition - Vector3.forward * effectTran.localPosition.z;
                
                AmEffect();
            }
        }
    }

    private Sequence srSeq;
    
    private void AmEffect()
    {
        // Kill(true) jumps the running sequence to its end before killing it, so the old tweens
        // stop driving the Image before new ones start.
        if (srSeq != null)
        {
            srSeq.Kill(true);
        }
        
        // Start invisible and at zero scale so each press animates from the same point.
        sr.color = HCUtils.alpha0Color;
        effectTran.localScale = Vector3.zero;
        
        srSeq = DOTween.Sequence();
        // Tweens inserted at the same time run together: from 0 to 0.2 s the effect fades to white
        // and grows to 0.25 with an OutBack overshoot; from 0.2 to 0.6 s it fades back to
        // alpha0Color and shrinks to 0.
        srSeq.Insert(0f, sr.DOColor(Color.white,0.2f));
        srSeq.Insert(0f, effectTran.DOScale(0.25f, 0.2f).SetEase(Ease.OutBack));
        
        srSeq.Insert(0.2f, sr.DOColor(HCUtils.alpha0Color,0.4f));
        srSeq.Insert(0.2f, effectTran.DOScale(0f, 0.4f).SetEase(Ease.OutBack));
    }
}
