/*
 * Animates a tip popup. It slides in from the left, holds, then rises and fades out, and it
 * ignores new show requests until the running sequence completes.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Linq;
    public class TipsPopUpsWindowAni : ItemAni
    {
        public Transform _mainTransform;
        public CanvasGroup _cavasGroup;
        /// <summary>
        /// Cleared by Bron and set again only in OnComplete. PlayShow returns early while this is
        /// false.
        /// </summary>
        bool _isCanClick = true;
        public override void Bron()
        {
            // Parks the popup one screen width to the left of centre, ready for the slide in.
            _mainTransform.localPosition = new Vector3(-Screen.width, 0);
            _isCanClick = false;
        }

        public override void PlayShow(Action _actionA)
        {
            if (!_isCanClick)
            {
                return;
            }

            _seq = DOTween.Sequence();
            _seq.AppendCallback(() =>
            {
                Bron();
            });
            // Timing is 0.3 seconds in, 1 second hold and 0.3 seconds out, so one tip lasts 1.6
            // seconds.
            _seq.Append(_mainTransform.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack));
            _seq.Join(_cavasGroup.DOFade(1, 0.3f));
            _seq.AppendInterval(1f);
            _seq.Append(_mainTransform.DOLocalMoveY(100, 0.3f));
            _seq.Join(_cavasGroup.DOFade(0, 0.3f));
            _seq.OnComplete(() => {
                _actionA?.Invoke();
                _isCanClick = true;
                // Resetting alpha to 0 makes the next show fade in from transparent.
                _cavasGroup.alpha = 0;
            });
        }

        public override void PlayBack(Action _action)
        {
            base.PlayBack(_action);
             _action?.Invoke();
        }
}
