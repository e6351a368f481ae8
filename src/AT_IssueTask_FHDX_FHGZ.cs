using UnityEngine;

/// <summary>
/// 府邸寻物任务：接下任务后感叹入口可点，打开当前篇章的小游戏面板（1、3、4号），面板里收集物品
/// </summary>
public class AT_IssueTask_FHDX_FHGZ : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;
    [HideInInspector]
    public int currentIndex = 1;

    private void Start()
    {
        elementContent.SetBoxState(false);
        elementContent.SetL_ClickAction(() =>
        {
            // The entry disables itself on click. Only the next InitATItem enables it again.
            elementContent.SetBoxState(false);
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(currentIndex);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        elementContent.SetBoxState(true);
    }
}
