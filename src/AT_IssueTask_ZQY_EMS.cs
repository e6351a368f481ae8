using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_ZQY_EMS : AT_IssueTask
{
    List<Vector3> poss=new List<Vector3>();
    private bool isComplete;
    void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    void OnLevelDataLoaded()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            // Start positions are captured before any reordering.
            poss.Add(ATelements[i].transform.localPosition);
        }
        // Slot 14 of the saved completion info.
        isComplete = LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo()[14];
        if (isComplete)
        {
            CompleteGame();
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isComplete)
        {
            return;
        }
        LevelSceneMananger.Instance.Click_OpenGamePanel(3);
    }

    public  void CompleteGame()
    {
        isComplete = true;
        for (int i = 0; i < ATelements.Count; i++)
        {
            // Element i moves to the start position of element 5 - i, so element 0 takes slot 5.
            // This expects exactly six elements.
            ATelements[i].transform.localPosition = poss[5 - i];
        }
    }
}
