using UnityEngine;

public class AT_IssueTask_ASLR_HGSPB : AT_IssueTask
{
    public ElementContent entry_button;
    bool isOver;

    void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    void OnLevelDataLoaded()
    {
        bool[] tempGetATAchieve = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo().ToArray();
        // When flag 5 is set, the entry button gets no click action.
        if (tempGetATAchieve[5])
        {
            return;
        }
        entry_button.SetL_ClickAction(() =>
        {
            // Panel 2 opens only after the task is triggered and before gameOver or CompleteTask.
            if (!isTaskTrigger || isOver)
            {
                return;
            }
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        });
    }

    /// <summary>
    /// This blocks further entry without completing the task.
    /// </summary>
    public void gameOver()
    {
        isOver = true;
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        isOver = true;
    }
}
