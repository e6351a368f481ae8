/*
 * Abstract Unity base class for UI item animations built on DOTween. Subclasses implement Bron and
 * override whichever PlayShow and PlayBack overloads they need; the base versions do nothing. The
 * serialized start and end position, angle and scale fields give subclasses the values to tween
 * between. Die kills the running _seq on every enable and disable, and Break calls it before
 * invoking its callback. PlayText counts a number in a Text and then calls back after a delay.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 条目动画基类
/// </summary>
public abstract class ItemAni : MonoBehaviour
{
    public enum AniType
    {
        min,
        max,
        other
    }
    /// <summary>
    /// Die kills only _seq; _seq_back is not touched here.
    /// </summary>
    public Sequence _seq;
    public Sequence _seq_back;

    [Space(20)]
    public Vector3 _startPos;
    public Vector3 _endPos;
    [Space(20)]
    public Vector3 _startAngle;
    public Vector3 _endAngle;
    [Space(20)]
    public Vector3 _startScale;
    public Vector3 _endSacle;
    public RectTransform GetRect
    {
        get
        {
            // GetComponent runs on every access, so the result is not cached.
            return GetComponent<RectTransform>();
        }

    }

    public Transform GetTransform
    {
        get
        {
            return transform;
        }

    }


    public Vector3 GetPos
    {
        get
        {
            return transform.position;
        }
    }


    public abstract void Bron();


    /// <summary>
    /// 播放进入
    /// </summary>
    public virtual void PlayShow()
    {

    }

    /// <summary>
    /// 播放进入
    /// </summary>
    public virtual void PlayShow(Action _actionA)
    {

    }

    /// <summary>
    /// 播放进入
    /// </summary>
    public virtual void PlayShow(Vector3 _pos, Action _actionA)
    {

    }

    /// <summary>
    /// 播放进入并且回调
    /// </summary>
    public virtual void PlayShow(Action _actionA, Action _actionB)
    {

    }

    /// <summary>
    /// 播放返回
    /// </summary>
    public virtual void PlayBack()
    {

    }

    /// <summary>
    /// 播放返回并且回调
    /// </summary>
    public virtual void PlayBack(Action _action)
    {

    }

    /// <summary>
    /// 打断动画并且回调
    /// </summary>
    /// <param name="_action">Action.</param>
    public virtual void Break(Action _action)
    {
        Die();
        _action?.Invoke();
    }

    /// <summary>
    /// 杀死动画
    /// </summary>
    /// <param name="_is_play_one_time"></param>
    protected virtual void Die(bool _is_play_one_time = false)
    {
        if (_seq != null)
        {
            // Passing true completes the sequence, jumping to its end state, before it is killed.
            TweenExtensions.Kill(_seq, _is_play_one_time);
        }
    }

    private void OnDisable()
    {
        Die();
    }

    private void OnEnable()
    {
        Die();
    }


    /// <summary>
    /// 播放文字动画
    /// </summary>
    public void PlayText(float _durltime, int _startStr, int _endStr, Text _text, Action _action = null, float _delaytime = 0.5f)
    {
        StopCoroutine("DeleyTime");
        int _t1 = _startStr;
        // This counter tween is not stored in _seq, so Die and Break do not stop it. Each update
        // writes the current integer into _text.
        DOTween.To(() => _t1, (xx) => _t1 = xx, _endStr, _durltime).OnUpdate(() =>
         {
             _text.text = _t1.ToString();


         }).OnComplete(() =>
         {
             StartCoroutine(DeleyTime(_delaytime, _action));
         });

    }

    IEnumerator DeleyTime(float _dtime, Action _action)
    {
        yield return new WaitForSeconds(_dtime);
        _action?.Invoke();
    }
}
