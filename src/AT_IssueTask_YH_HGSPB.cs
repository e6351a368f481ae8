using UnityEngine;

public class AT_IssueTask_YH_HGSPB : AT_IssueTask
{
    public ElementContent entry_button;
    public TC_Game1_YinHua_HGSPB tc_comp;
    bool isComplete;
    // Start is called before the first frame update
    void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    void OnLevelDataLoaded()
    {
        // Slot 3 of the achievement flags. The stove panel is linked to this task only while the
        // task is incomplete.
        isComplete = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[3];
        if (!isComplete)
        {
            tc_comp.InitData(this);
        }

        entry_button.SetL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
    }


    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.GameCtrol(true);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        // A timeout stops the stove panel from accepting clicks.
        tc_comp.GameCtrol(false);
    }

}
