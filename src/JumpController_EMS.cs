/*
 * Loops a hopping animation. The main object hops sideways in two arcs, waits, turns 180 degrees
 * about Y and hops back. A dialog transform follows the same offsets from its own start, and an
 * optional shadow slides along the ground, shrinking and fading, then recovering, with each hop.
 * Awake fixes the shadow's start and the delay, Start builds the three DOTween sequences once, and
 * OnDestroy kills them.
 */
using System;
using DG.Tweening;
using UnityEngine;
public class JumpController_EMS : MonoBehaviour
{
    public bool startAtLeft = true;
    public GameObject mainObj;
    public GameObject shadow;
    public Transform dialog;
    public SpriteRenderer sprite_shadow;
    /// <summary>
    /// -1 is passed straight to SetLoops, which in DOTween means loop forever.
    /// </summary>
    public int loopTime = -1;
    public float backTime = 2;
    public float jumpHight = 0.066f;
    public float jumpHalfWight = 0.18f;
    public float halfJumpTime = 0.3f;
    /// <summary>
    /// When left at 0, Awake picks a random start delay between 0.2 and 3.5 s for each instance.
    /// </summary>
    public float delayTime;
    private Vector2 nowMainPos = Vector2.zero;
    private Vector2 nowShadowPos = Vector2.zero;
    private float nowTimeMain = 0;
    private float nowTimeShadow = 0;
    private Sequence sequenceMain;
    private Sequence sequenceShadow;
    private Sequence sequenceDialog;

    private void Awake()
    {
        if (shadow != null) nowShadowPos = shadow.transform.localPosition;
        if (delayTime == 0) delayTime = UnityEngine.Random.Range(0.2f, 3.5f);
    }

    private void Start()
    {
        Play();
    }


    void Play()
    {
        if (sequenceMain != null) sequenceMain.Kill(false);
        if (sequenceShadow != null) sequenceShadow.Kill(false);
        if (sequenceDialog != null) sequenceDialog.Kill(false);
        if (mainObj == null) return;

        // Negating sends every hop to the left. With the defaults the hop peaks at (-0.18, 0.066)
        // and lands at (-0.36, 0).
        if (startAtLeft) jumpHalfWight = -jumpHalfWight;

        sequenceMain = DOTween.Sequence();
        sequenceShadow = DOTween.Sequence();
        sequenceDialog = DOTween.Sequence();

        sequenceMain.SetDelay(delayTime);
        sequenceMain.SetLoops(loopTime);
        sequenceMain.AppendInterval(1);

        sequenceMain.Append(mainObj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0));
        // Main targets are absolute local positions measured from the parent's origin, and the
        // return leg ends at (0, 0) whatever the starting local position was.
        nowMainPos = new Vector2(jumpHalfWight, jumpHight);
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));
        nowMainPos = new Vector2(jumpHalfWight * 2, 0);
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));
        sequenceMain.AppendInterval(backTime);


        // Zero-duration rotations act as instant flips: 180 on Y to face back for the return, then
        // 0 again before the next loop.
        sequenceMain.Append(mainObj.transform.DOLocalRotate(new Vector3(0, 180, 0), 0));
        nowMainPos = new Vector2(jumpHalfWight, jumpHight);
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));
        nowMainPos = Vector2.zero;
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));
        sequenceMain.Append(mainObj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0));

        // With default values one pass takes 1 + 0.6 + 2 + 0.6 + 2 = 6.2 s.
        sequenceMain.AppendInterval(backTime);

        // dialog
        sequenceDialog.SetDelay(delayTime);
        sequenceDialog.SetLoops(loopTime);
        sequenceDialog.AppendInterval(1);

        sequenceDialog.Append(dialog.transform.DOLocalRotate(new Vector3(0, 0, 0), 0));
        // Dialog targets are computed here from its current local position, so the dialog moves by
        // the same offsets as the main object but around its own start, and ends back at that
        // start.
        nowMainPos = new Vector2(dialog.localPosition.x + jumpHalfWight, dialog.localPosition.y + jumpHight);
        sequenceDialog.Append(dialog.transform.DOLocalMove(nowMainPos, halfJumpTime));
        nowMainPos = new Vector2(dialog.localPosition.x + jumpHalfWight * 2, dialog.localPosition.y);
        sequenceDialog.Append(dialog.transform.DOLocalMove(nowMainPos, halfJumpTime));
        sequenceDialog.AppendInterval(backTime);


        sequenceDialog.Append(dialog.transform.DOLocalRotate(new Vector3(0, 180, 0), 0));
        nowMainPos = new Vector2(dialog.localPosition.x + jumpHalfWight, dialog.localPosition.y + jumpHight);
        sequenceDialog.Append(dialog.transform.DOLocalMove(nowMainPos, halfJumpTime));
        nowMainPos = Vector2.zero + new Vector2(dialog.localPosition.x, dialog.localPosition.y);
        sequenceDialog.Append(dialog.transform.DOLocalMove(nowMainPos, halfJumpTime));
        sequenceDialog.Append(dialog.transform.DOLocalRotate(new Vector3(0, 0, 0), 0));

        sequenceDialog.AppendInterval(backTime);
    

        // shadow
        if (shadow != null)
        {
            // The shadow moves only horizontally: nowShadowPos goes from its Awake position p to p
            // + w and p + 2w, then back to p + w and p.
            sequenceShadow.SetLoops(loopTime);
            sequenceShadow.SetDelay(delayTime);
            sequenceShadow.AppendInterval(1);
            // nowTimeShadow adds up the timeline positions for the inserted scale and fade tweens.
            // It starts at 1 + delayTime, then grows by halfJumpTime, by halfJumpTime + backTime,
            // and by halfJumpTime again.
            nowTimeShadow += 1;
            nowShadowPos += new Vector2(jumpHalfWight, 0);
            nowTimeShadow += delayTime;
            sequenceShadow.Append(shadow.transform.DOLocalMove(nowShadowPos, halfJumpTime));
            // Each hop pairs a shrink to 0.6 and a fade to alpha 0.4 with a return to scale 1 and
            // alpha 1.
            sequenceShadow.Insert(nowTimeShadow, shadow.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, sprite_shadow.DOFade(0.4f, halfJumpTime));
            nowShadowPos += new Vector2(jumpHalfWight, 0);
            nowTimeShadow += halfJumpTime;
            sequenceShadow.Append(shadow.transform.DOLocalMove(nowShadowPos, halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, shadow.transform.DOScale(new Vector3(1, 1, 1), halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, sprite_shadow.DOFade(1, halfJumpTime));

            sequenceShadow.AppendInterval(backTime);

            nowShadowPos -= new Vector2(jumpHalfWight, 0);
            nowTimeShadow += halfJumpTime;
            nowTimeShadow += backTime;
            sequenceShadow.Append(shadow.transform.DOLocalMove(nowShadowPos, halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, shadow.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, sprite_shadow.DOFade(0.4f, halfJumpTime));
            nowShadowPos -= new Vector2(jumpHalfWight, 0);
            nowTimeShadow += halfJumpTime;
            sequenceShadow.Append(shadow.transform.DOLocalMove(nowShadowPos, halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, shadow.transform.DOScale(new Vector3(1, 1, 1), halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, sprite_shadow.DOFade(1, halfJumpTime));
            sequenceShadow.AppendInterval(backTime);
            sequenceShadow.Append(sprite_shadow.DOFade(1, 0));
        }
    }

    private void OnDestroy()
    {
        // Killing without completing stops the tweens where they are instead of jumping them to
        // their ends.
        if (sequenceMain != null) sequenceMain.Kill(false);
        if (sequenceShadow != null) sequenceShadow.Kill(false);
        if (sequenceDialog != null) sequenceDialog.Kill(false);
    }
}
