using UnityEngine;

public class Game_EMS : MonoBehaviour
{
    public ElementContent[] buttons;
    public int[] idxs;
    public GameObject[] AT_6_Gameobjects;
    /// <summary>
    /// 0 at start; 1 after the first tap on button 0 swaps the objects; 2 when achievement slot 6
    /// was already saved as complete.
    /// </summary>
    private int AT_6_State = 0;

    private void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    private void OnLevelDataLoaded()
    {
        InitEvents();
        AT_6_State = LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo()[6] ? 2 : 0;
        if (AT_6_State == 2)
        {
            AT_6_OpenState();
        }
    }

    private void InitEvents()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            int idx = i;
            // Button 0's first tap only swaps the two objects, and later taps open its panel. idxs
            // runs parallel to buttons and gives the panel number for each.
            if (i == 0)
            {
                buttons[i].SetL_ClickAction(() =>
                {
                    if (AT_6_State == 0)
                    {
                        AT_6_Gameobjects[0].SetActive(false);
                        AT_6_Gameobjects[1].SetActive(true);
                        AT_6_State = 1;
                    }
                    else
                    {
                        LevelSceneMananger.Instance.Click_OpenGamePanel(idxs[idx]);
                    }
                });
            }
            else
            {
                buttons[i].SetL_ClickAction(() =>
                {
                    LevelSceneMananger.Instance.Click_OpenGamePanel(idxs[idx]);
                });
            }
        }
    }

    /// <summary>
    /// Hides every object; called when the window game is won.
    /// </summary>
    public void AT_6_OpenState()
    {
        for (int i = 0; i < AT_6_Gameobjects.Length; i++)
        {
            AT_6_Gameobjects[i].SetActive(false);
        }
    }
}
