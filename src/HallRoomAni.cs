/*
 * Slides _moveTarget between the base class's _startPos and _endPos over _duration seconds as one
 * DOTween sequence, and runs the callback when the move ends. Bron snaps the target to _startPos
 * without animating.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 大厅两个区域间的切换动画：PlayShow 移到工作室区域(_endPos)，PlayBack 移回选关区域(_startPos)
/// </summary>
public class HallRoomAni : ItemAni
{
    public Transform _moveTarget;
    public float _duration = 0.5f;

    public override void Bron()
    {
        _moveTarget.localPosition = _startPos;
    }

    public override void PlayShow(Action _actionA)
    {
        Move(_endPos, _actionA);
    }

    public override void PlayBack(Action _action)
    {
        Move(_startPos, _action);
    }

    private void Move(Vector3 _pos, Action _action)
    {
        Die();
        _seq = DOTween.Sequence();
        _seq.Append(_moveTarget.DOLocalMove(_pos, _duration));
        _seq.OnComplete(() => _action?.Invoke());
    }
}
