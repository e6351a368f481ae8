using DG.Tweening;
using UnityEngine;

/// <summary>
/// 红绿闪烁的物品：Play 后每隔一段随机时间亮起红色(0)或绿色(1)，亮起时才能点击，直到 Stop
/// </summary>
public class AT_TaskItem_YSJXD_HYS : AT_TaskItem
{
    [HideInInspector]
    public int colorIndex;
    private Tween tween;

    public void Play()
    {
        // Stopping first kills any running cycle, so two flash loops never overlap.
        Stop();
        Flash();
    }

    public void Stop()
    {
        tween?.Kill();
        ElementContent.SetBoxState(false);
        // The fade-out is kept in tween, so a later Stop or Play can kill it.
        tween = ElementContent.SprteR.DOFade(0, 0.2f);
    }

    private void Flash()
    {
        // Each flash waits a random 0.5–2.5 s. colorIndex is 0 or 1 because the int max is
        // exclusive. The item is clickable from fade-in start to fade-out end, about 1.2 s.
        tween = HCUtils.TimeTween(Random.Range(0.5f, 2.5f), null, () =>
        {
            colorIndex = Random.Range(0, 2);
            ElementContent.SprteR.sprite = GetItemControl<AT_IssueTask_YJSXD_HYS>().redAndGreenSpr[colorIndex];
            ElementContent.SetBoxState(true);
            tween = ElementContent.SprteR.DOFade(1, 0.5f).OnComplete(() =>
            {
                tween = ElementContent.SprteR.DOFade(0, 0.5f).SetDelay(0.2f).OnComplete(() =>
                {
                    ElementContent.SetBoxState(false);
                    // This loops until Stop kills the pending tween.
                    Flash();
                });
            });
        });
    }
}
