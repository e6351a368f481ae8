/*
 * Opening this panel sets the linked task's currentIndex to 4, and OpenChuFa re-enables that task
 * element's collider.
 */
using UnityEngine;
using DG.Tweening;
using DG.DemiLib;
using UnityEngine.UI;

public class TC_Game1_FHDX_4_FHGZ : BaseGamePanel
{
    public AT_IssueTask_FHDX_FHGZ aT_IssueTask_FHDX_FHGZ;

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        aT_IssueTask_FHDX_FHGZ.currentIndex = 4;
    }
    /// <summary>
    /// 出发篇章4感叹
    /// </summary>
    public void OpenChuFa()
    {
        aT_IssueTask_FHDX_FHGZ.elementContent.SetBoxState(true);
    }
}
