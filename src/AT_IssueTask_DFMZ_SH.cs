/*
 * Hides every object in persons when the task initializes, then shows the person at the same index
 * as each clicked achieve item, after the base click handling runs.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_DFMZ_SH : AT_IssueTask
{
    [Space (20)] public GameObject[] persons;
    
    public override void InitTask()
    {
        base.InitTask();
        for (int i = 0; i < persons.Length; i++)
        {
            HCUtils.Hide(persons[i]);
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        HCUtils.Show(persons[clickItemIndex]);
    }
}
