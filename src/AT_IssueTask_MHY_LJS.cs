/*
 * Adds a matching second figure to each achieve item. After the base click handling, the figure at
 * the same index moves up and plays its effect.
 */
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using UnityEngine.UI;

public class AT_IssueTask_MHY_LJS : AT_IssueTask
{
    [Space(20)]
    public AT_TaskItem[] person_wurenji;
    void Start()
    {
        
    }

    /// <summary>
    /// person_wurenji must have an entry for every clickItemIndex the base can pass.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        person_wurenji[clickItemIndex].TaskMoveUp(Vector3.zero);
        person_wurenji[clickItemIndex].ShowEffect();
    }
}
