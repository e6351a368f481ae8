/*
 * Adds an element whose click opens game panel 4; everything else comes from the base task.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AT_IssueTask_YGZ_NX : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;

    private void Start()
    {
        elementContent.AddL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(4);
        });
    }

}
