/*
 * Adds a clickable element that hides itself and opens game panel 3. It is shown when the base
 * item setup runs, so it appears together with the task items.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AT_IssueTask_JXYRG_NX : AT_IssueTask
{

    [Space(20)]
    public ElementContent elementContent;

    private void Start()
    {
        elementContent.AddL_ClickAction(() =>
        {
            HCUtils.Hide(elementContent.gameObject);
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        HCUtils.Show(elementContent.gameObject);
    }
}
