using UnityEngine;

public class AT_IssueTask_JZ_BELVEVO : AT_IssueTask
{
    public TC_Game1_CiZuan_BELVEVO tc_Game1_CiZhuan_BELVEVO;
    protected override void InitATItem()
    {
        ATelements[0].ElementContent.SetBoxState(true);
        ATelements[0].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(0); });
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Every click opens game panel 0 and calls InitATItem again, which re-arms element 0.
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        InitATItem();
        tc_Game1_CiZhuan_BELVEVO.Open_CiZuan();
    }
}
