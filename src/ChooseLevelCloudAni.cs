/*
 * Slides three cloud images away from their start positions to reveal what lies under them, then
 * slides them back. Bron resets the clouds and marks them closed. PlayShow moves cloud 1 left by
 * its width, cloud 2 right by its width and cloud 3 up by its height. PlayBack returns all three.
 * Two flags gate the calls, so each call is ignored unless the previous animation has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ChooseLevelCloudAni : ItemAni
{
    [SpaceAttribute(20)]
    public Vector3 _cloud1StartPos;
    [SpaceAttribute(2)]
    public Vector3 _cloud2StartPos;
    [SpaceAttribute(2)]
    public Vector3 _cloud3StartPos;
    public RectTransform _cloud1Tran;
    public RectTransform _cloud2Tran;
    public RectTransform _cloud3Tran;

    /// <summary>
    /// Set when a show starts and cleared only when a back animation completes.
    /// </summary>
    bool _isshow = false;
    /// <summary>
    /// Cleared only when a show completes, so PlayBack is refused while the clouds are still moving
    /// out.
    /// </summary>
    bool _isclose = false;

    public override void Bron()
    {
        _cloud1Tran.anchoredPosition = _cloud1StartPos;
        _cloud2Tran.anchoredPosition = _cloud2StartPos;
        _cloud3Tran.anchoredPosition = _cloud3StartPos;

        _isshow = false;
        _isclose = true;
    }
    public override void PlayShow(Action _actionA)
    {

        if (_isshow == false && _isclose == true)
        {
            // Kill(true) jumps any leftover back sequence to its end before new tweens take the
            // same transforms.
            _seq_back?.Kill(true);
            _isshow = true;
            _seq = DOTween.Sequence();
            // For example, a start x of 100 and a width of 300 gives a target x of -200, so the
            // cloud moves fully past its own edge.
            _seq.Append(_cloud1Tran.DOAnchorPos3D(new Vector3(_cloud1StartPos.x - _cloud1Tran.sizeDelta.x, _cloud1StartPos.y), 0.35f));
            _seq.Join(_cloud2Tran.DOAnchorPos3D(new Vector3(_cloud2StartPos.x + _cloud2Tran.sizeDelta.x, _cloud2StartPos.y), 0.35f));
            _seq.Join(_cloud3Tran.DOAnchorPos3D(new Vector3(_cloud3StartPos.x, _cloud3StartPos.y + _cloud3Tran.sizeDelta.y), 0.35f));

            _seq.OnComplete(() => {
                _isclose = false;
                _actionA?.Invoke();
            });
        }
    }
    public override void PlayBack(Action _action)
    {
        if (_isshow == true && _isclose == false)
        {
            // Jumps the show sequence to its end, so its OnComplete runs before the back tweens
            // start.
            _seq?.Kill(true);
            _isclose = true;
            _seq_back = DOTween.Sequence();
            _seq_back.AppendCallback(() => {
            });
            _seq_back.Append(_cloud1Tran.DOAnchorPos3D(_cloud1StartPos, 0.35f));
            _seq_back.Join(_cloud2Tran.DOAnchorPos3D(_cloud2StartPos, 0.35f));
            _seq_back.Join(_cloud3Tran.DOAnchorPos3D(_cloud3StartPos, 0.35f));

            _seq_back.OnComplete(() => {
                _isshow = false;
                _action?.Invoke();
            });
        }
    }
}
