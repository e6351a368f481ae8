/*
 * Plays a frame-by-frame animation on a UI Image. It tweens an integer index from 0 up to the last
 * index of uvs with DOTween and shows the matching sprite on every update. Awake finds the Image
 * or adds one, and Start shows startSprite or the first frame and can start playback. Enabling and
 * disabling the object resume and pause the current tween. When every loop has finished, the
 * optional callback runs and the Image switches to endSprite.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HCUvPlay_Image : MonoBehaviour
{
   
    /// <summary>
    /// 动画切片
    /// </summary>
    public Sprite[] uvs;

    /// <summary>
    /// 动画时间
    /// </summary>
    public float duration = 1f;
    /// <summary>
    /// 动画循环周期，-1 一直循环
    /// </summary>
    public int loops = 1;
    public Ease ease = Ease.Linear;
    /// <summary>
    /// 动画切片
    /// </summary>
    [Space(10)]
    public Sprite startSprite;
    public Sprite endSprite;

    public bool isNeedResetSize;
    public bool isAwakePlay = true;


    private int nowFrame;
    private int endFrame;

    public float delayTime;
    public LoopType loopType;

    private Image image;
    private Tween uvTween;

    public void Awake() {
        image = this.transform.GetComponent<Image>();


        // An Image added here has no size taken from a sprite, so native sizing is forced on.
        if (image == null) {
            image = gameObject.AddComponent<Image>();
            isNeedResetSize = true;
        }
    }
    public void Start() {
        if (startSprite != null) {
            image.sprite = startSprite;
            if (isNeedResetSize) {
                image.SetNativeSize();
            }
        } else if(uvs[0] != null) {
            image.sprite = uvs[0];
            if (isNeedResetSize) {
                image.SetNativeSize();
            }
        }


        nowFrame = 0;
        endFrame = uvs.Length - 1;
        if (isAwakePlay) {
              PlayUv();
        }
    }

    //播放、暂停动画
    void OnEnable() {
        // On the first activation OnEnable runs before Start, when uvTween is still null, so this
        // call does nothing until PlayUv has created a tween.
        Play();
    }
    void OnDisable() {
        Pause();
    }

    public void SetBIndex(int value) {
        this.transform.SetSiblingIndex(value);
    }





    public void PlayUv(TweenCallback amCallBack = null) {
        if (uvTween != null) {
            uvTween.Kill();
        }
        nowFrame = 0;
        // The index runs from 0 to endFrame over duration; for example, 8 sprites and duration 1
        // step through indexes 0 to 7 in one second, and each loop repeats according to loopType.
        uvTween = DOTween.To(() => nowFrame, (value) => nowFrame = value, endFrame, duration).OnUpdate(() => {
            image.sprite = uvs[nowFrame];
        }).SetEase(ease).SetLoops(loops, loopType).SetDelay(delayTime).OnComplete(()=> {
            if (amCallBack != null) {
                amCallBack();
            }
            image.sprite = endSprite;
        });
    }

    //暂停动画
    public void Pause() {
        if (uvTween != null) {
            uvTween.Pause();
        }
    }

    //播放动画
    public void Play() {
        if (uvTween != null) {
            uvTween.Play();
        }
    }


    /// <summary>
    /// Kills playback; a frame from 0 up to, but not including, endFrame is then shown. The default
    /// of -1 leaves the current sprite in place.
    /// </summary>
    public void StopUv(int frame = -1) {
        if (uvTween != null) {
            uvTween.Kill();
        }

        if (frame < endFrame && frame >=0) {
            image.sprite = uvs[frame];
        }
    }

    /// <summary>
    /// Also stops the tween before showing the given frame, so the animation does not overwrite it
    /// on the next update.
    /// </summary>
    public void SetFrame(int frame) {
        if (uvTween != null) {
            uvTween.Kill();
        }
        if (frame < endFrame) {
            image.sprite = uvs[frame];
        }
    }


    private void OnDestroy() {
        if (uvTween != null) {
            uvTween.Kill();
        }
    }


}
