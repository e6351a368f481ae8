/*
 * Drives a looping hop animation with DOTween. The main object jumps sideways in two arcs, pauses,
 * flips about y and hops back, while the dialog follows the same path offset from where it sits.
 * The optional shadow slides along x, shrinking and fading at each half hop. Awake fixes the
 * shadow's start and a delay, Start builds all three sequences once through Play, and OnDestroy
 * kills them. Each loop of every sequence lasts 1 + 4 × halfJumpTime + 2 × backTime seconds, so
 * the three stay in step.
 */
using DG.Tweening;
using UnityEngine;

public class JumpController : MonoBehaviour
{
    public bool startAtLeft = true;
    /// <summary>
    /// 自循环次数(-1 无限循环)
    /// </summary>
    public int loopTime = -1;
    /// <summary>
    /// 等待返回时间
    /// </summary>
    public float backTime = 2;
    /// <summary>
    /// 高度
    /// </summary>
    public float jumpHight = 0.066f;
    /// <summary>
    /// 左右移动距离
    /// </summary>
    public float jumpHalfWight = 0.18f;
    /// <summary>
    /// 半模拟时间
    /// </summary>
    public float halfJumpTime = 0.3f;
    /// <summary>
    /// 实体对象
    /// </summary>
    public GameObject mainObj;
    /// <summary>
    /// 影子
    /// </summary>
    public GameObject shadow;
    /// <summary>
    /// 对话框
    /// </summary>
    public Transform dialog;
    /// <summary>
    /// 影子透明度渐变
    /// </summary>
    public SpriteRenderer sprite_shadow;
    /// <summary>
    /// 延迟时间
    /// </summary>
    public float delayTime;
    //对话框偏移值
    Vector2 nowMainPos = Vector2.zero;
    /// <summary>
    /// Starts as the shadow's local position from Awake, with z dropped, and is moved by
    /// ±jumpHalfWight per half hop, ending back where it began.
    /// </summary>
    Vector2 nowShadowPos = Vector2.zero;
    //主对象时间计算
    private float nowTimeMain;
    //影子时间计算
    private float nowTimeShadow;
    //主对象动画序列
    private Sequence sequenceMain;
    //影子动画序列
    private Sequence sequenceShadow;
    //对话框动画序列
    private Sequence sequenceDialog;

    private void Awake()
    {
        if (shadow != null)
        {
            nowShadowPos = shadow.transform.localPosition;
        }
        // A zero delay is replaced by a random one between 0.2 and 3.5 seconds, so instances left
        // at the default each start at their own moment.
        if (delayTime == 0)
        {
            delayTime = Random.Range(0.2f, 3.5f);
        }
    }
    // Use this for initialization
    void Start()
    {
        Play();
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    private void Play()
    {
        // Kill(false) stops earlier sequences without jumping them to their end state, so
        // rebuilding never stacks tweens on the same transforms.
        if (sequenceMain != null)
        {
            sequenceMain.Kill(false);
        }
        if (sequenceShadow != null)
        {
            sequenceShadow.Kill(false);
        }
        if(sequenceDialog != null)
        {
            sequenceDialog.Kill(false);
        }
        if (mainObj == null)
        {
            return;
        }
        if (startAtLeft)
        {
            //如果左脚先行更改正负
            jumpHalfWight = -jumpHalfWight;
        }
        sequenceMain = DOTween.Sequence();
        sequenceShadow = DOTween.Sequence();
        sequenceDialog = DOTween.Sequence();
        sequenceMain.SetDelay(delayTime);
        sequenceMain.SetLoops(loopTime);
        sequenceMain.AppendInterval(1f);
        // Zero-duration rotations snap the facing: reset to 0 at the start of each loop, turned
        // 180 about y before the return hop, and set back to 0 after it.
        sequenceMain.Append(mainObj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast));
        // Main targets are absolute local positions from the parent origin, and the Vector2 sets
        // local z to 0. With the defaults and startAtLeft the path is (-0.18, 0.066), then (-0.36,
        // 0), then back through (-0.18, 0.066) to (0, 0).
        nowMainPos = new Vector2(jumpHalfWight, jumpHight);
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));
        nowMainPos = new Vector2(2 * jumpHalfWight, 0f);
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));
        sequenceMain.AppendInterval(backTime);
        sequenceMain.Append(mainObj.transform.DOLocalRotate(new Vector3(0, 180, 0), 0, RotateMode.Fast));
        nowMainPos = new Vector2(jumpHalfWight, jumpHight);
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));
        nowMainPos = Vector2.zero;
        sequenceMain.Append(mainObj.transform.DOLocalMove(nowMainPos, halfJumpTime));
        sequenceMain.Append(mainObj.transform.DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast));
        sequenceMain.AppendInterval(backTime);


        //动画同理，自行中文注释解析
        sequenceDialog.SetDelay(delayTime);
        sequenceDialog.SetLoops(loopTime);
        sequenceDialog.AppendInterval(1f);
        sequenceDialog.Append(dialog.DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast));
        // Dialog targets are read from its local position once, while the sequence is built, so it
        // hops relative to where it sat when Play ran.
        nowMainPos = new Vector2(dialog.localPosition.x + jumpHalfWight, dialog.localPosition.y + jumpHight);
        sequenceDialog.Append(dialog.DOLocalMove(nowMainPos, halfJumpTime));
        // Like the main object, the far point is two offsets from the dialog's start x.
        nowMainPos = new Vector2(dialog.localPosition.x + 2 * jumpHalfWight, dialog.localPosition.y);
        sequenceDialog.Append(dialog.DOLocalMove(nowMainPos, halfJumpTime));
        sequenceDialog.AppendInterval(backTime);
        sequenceDialog.Append(dialog.DOLocalRotate(new Vector3(0, 180, 0), 0, RotateMode.Fast));
        nowMainPos = new Vector2(dialog.localPosition.x + jumpHalfWight, dialog.localPosition.y + jumpHight);
        sequenceDialog.Append(dialog.DOLocalMove(nowMainPos, halfJumpTime));
        nowMainPos = Vector2.zero + new Vector2(dialog.localPosition.x, dialog.localPosition.y);
        sequenceDialog.Append(dialog.DOLocalMove(nowMainPos, halfJumpTime));
        sequenceDialog.Append(dialog.DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast));
        sequenceDialog.AppendInterval(backTime);

        if (shadow != null)
        {
            sequenceShadow.SetLoops(loopTime);
            sequenceShadow.SetDelay(delayTime);
            sequenceShadow.AppendInterval(1f);
            // The increment counts the 1-second interval just appended. nowTimeShadow tracks where
            // each appended move starts, so the scale and fade can be inserted alongside it.
            nowTimeShadow++;
            nowShadowPos += new Vector2(jumpHalfWight, 0);
            // SetDelay on a sequence prepends delayTime as an interval, so the insert times count
            // it too.
            nowTimeShadow += delayTime;
            sequenceShadow.Append(shadow.transform.DOLocalMove(nowShadowPos, halfJumpTime));
            // Each half hop pairs the move with a scale and a fade inserted at the same time. With
            // delayTime 1 and the default timings, inserts land at 2.0, 2.3, 4.6 and 4.9 seconds.
            // The first and third shrink to 0.6 and fade to 0.4; the second and fourth restore
            // scale 1 and alpha 1.
            sequenceShadow.Insert(nowTimeShadow, shadow.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, sprite_shadow.DOFade(0.4f, halfJumpTime));
            nowShadowPos += new Vector2(jumpHalfWight, 0);
            nowTimeShadow += halfJumpTime;
            sequenceShadow.Append(shadow.transform.DOLocalMove(nowShadowPos, halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, shadow.transform.DOScale(new Vector3(1, 1, 1), halfJumpTime));
            sequenceShadow.Insert(nowTimeShadow, sprite_shadow.DOFade(1, halfJumpTime));
            sequenceShadow.AppendInterval(backTime);
            nowShadowPos -= new Vector2(jumpHalfWight, 0);
            // The backTime pause before the return hop must be added here too, or the return
            // inserts would run during the pause.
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
            // A zero-length fade sets the alpha back to 1 at the end of each loop.
            sequenceShadow.Append(sprite_shadow.DOFade(1, 0));
        }
    }
    /// <summary>
    /// Kills the sequences so they stop driving the transforms once this component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (sequenceMain != null)
        {
            sequenceMain.Kill(false);
        }
        if (sequenceShadow != null)
        {
            sequenceShadow.Kill(false);
        }
        if (sequenceDialog != null)
        {
            sequenceDialog.Kill(false);
        }
    }
}
