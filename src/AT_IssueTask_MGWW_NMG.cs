/*
 * Reveals one child of items per achievement click, in hierarchy order; on Start it shows them all
 * if entry 3 of the completion info is already set.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_MGWW_NMG : AT_IssueTask
{
    public Transform items;

    private int totalNum;

    private void Start()
    {
        var aTAchieveIsCompleteInfo = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo();
        if (aTAchieveIsCompleteInfo[3])
        {
            for (int i = 0; i < items.childCount; i++)
            {
                HCUtils.Show(items.GetChild(i));
            }
        }
    }

    /// <summary>
    /// Each call reveals child totalNum and then advances it, so items needs a child for every
    /// counted click.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        HCUtils.Show(items.GetChild(totalNum));
        totalNum++;
    }
}
