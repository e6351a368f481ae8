/*
 * Plays uvs as a frame animation by tweening an integer index from 0 to the last frame and
 * assigning that sprite on each update. OnEnable and OnDisable resume and pause the current tween.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// SpriteRenderer 序列帧动画（与 HCUvPlay_Image 相同，作用于场景中的精灵）
/// </summary>
public class HCUvPlay_Sprite : MonoBehaviour
{
    /// <summary>
    /// 动画切片
    /// </summary>
    public Sprite[] uvs;
    public float duration = 1f;
    /// <summary>
    /// 动画循环周期，-1 一直循环
    /// </summary>
    public int loops = 1;
    public Ease ease = Ease.Linear;
    public LoopType loopType;
    public float delayTime;
    public Sprite endSprite;
    public bool isAwakePlay = true;

    private SpriteRenderer spriteRenderer;
    private int nowFrame;
    private Tween uvTween;

    private void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start() {
        spriteRenderer.sprite = uvs[0];
        if (isAwakePlay) {
            PlayUv();
        }
    }

    void OnEnable() {
        // OnEnable runs before Start, so on the first enable there is no tween yet and this does
        // nothing.
        Play();
    }

    void OnDisable() {
        Pause();
    }

    public void PlayUv(TweenCallback amCallBack = null) {
        uvTween?.Kill();
        nowFrame = 0;
        uvTween = DOTween.To(() => nowFrame, (value) => nowFrame = value, uvs.Length - 1, duration).OnUpdate(() => {
            spriteRenderer.sprite = uvs[nowFrame];
        }).SetEase(ease).SetLoops(loops, loopType).SetDelay(delayTime).OnComplete(() => {
            amCallBack?.Invoke();
            spriteRenderer.sprite = endSprite;
        });
    }

    public void Pause() {
        uvTween?.Pause();
    }

    public void Play() {
        uvTween?.Play();
    }

    public void StopUv(int frame = -1) {
        // Killing skips OnComplete, so neither the callback nor endSprite is applied. A frame of
        // -1 or one out of range leaves the current sprite.
        uvTween?.Kill();
        if (frame >= 0 && frame < uvs.Length) {
            spriteRenderer.sprite = uvs[frame];
        }
    }

    private void OnDestroy() {
        uvTween?.Kill();
    }
}
