using UnityEngine;

public class AT_BaseTask_XS_HGSPB : AT_TaskBase
{
    public ElementContent button;
    public TC_Game0_XiangShui_HGSPB tc_comp;

    bool isComplete = false;

    private void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    private void OnLevelDataLoaded()
    {
        bool[] tempGetATAchieve = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo().ToArray();
        // When flag 2 is set, tc_comp is not initialised and the button gets no click action.
        if (tempGetATAchieve[2])
        {
            return;
        }

        tc_comp.InitData(this);

        button.SetL_ClickAction(() => {
            // isComplete is set in TaskGot, not CompleteTask, so panel 0 can still open until the
            // task is got.
            if (isComplete)
            {
                return;
            }
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
    }

    public override void TaskGot()
    {
        base.TaskGot();
        isComplete = true;
    }
}
