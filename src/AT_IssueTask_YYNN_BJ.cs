/*
 * Extends the base item click so the matching entry in aT_TaskItems also tweens up and shows its
 * effect when effects are on.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 油印泥娃-不是SDK
/// </summary>
public class AT_IssueTask_YYNN_BJ : AT_IssueTask
{
    [Space(20)]
    public AT_TaskItem[] aT_TaskItems;

    private void Start()
    {
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Base progress and completion run first, and the parallel entry at the same index then
        // animates.
        base.ClickAchieveItem(clickItemIndex);

        aT_TaskItems[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);
        if (isEleShowEffect)
            aT_TaskItems[clickItemIndex].ShowEffect();
    }
}
