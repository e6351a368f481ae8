/*
 * Runs a heat puzzle. Each fire button cycles its flame through states 1, 2, 3 and 0, and each
 * state adds a set amount to the temperature shown by a bar and a chat bubble. GameCtrol(true)
 * starts the game at 25 degrees with every flame at state 1. Reaching exactly 38 completes the
 * linked task, and GameCtrol(false) freezes the buttons. After level data loads, the flames are
 * hidden and the bar shows 38 if the achievement is already done, otherwise 0.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game1_YinHua_HGSPB : BaseGamePanel
{
    public List<Button> fire_button = new List<Button>();

    int total_degrees = 0;

    public RectTransform degrees;

    Dictionary<int, int> fire_state_dic = new Dictionary<int, int>();

    /// <summary>
    /// Degrees held by each state. A step adds the difference between the new state's value and the
    /// previous one.
    /// </summary>
    int[] values = { 0, 5, 7, 12 };

    AT_IssueTask_YH_HGSPB taskComp;

    bool isOver;

    public Transform chatPos;

    public Button thermometer;
    bool isShow;
    // Start is called before the first frame update
    void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    void OnLevelDataLoaded()
    {
        for(int i = 0; i < fire_button.Count; i++)
        {
            // The flames stay hidden until GameCtrol(true) starts the game.
            HCUtils.Hide(fire_button[i].transform.GetChild(0));
        }
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[3])
        {
            total_degrees = 38;
        }else
        {
            total_degrees = 0;
        }
        UpdateDegreesProgress();
        thermometer.onClick.AddListener(() =>
        {
            ShowDegrees(true);
        });
    }

    public void InitData(AT_IssueTask_YH_HGSPB comp)
    {
        taskComp = comp;
    }

    public void GameCtrol(bool isGame)
    {
        if (isGame)
        {
            RandomAllFireState();
        }
        else
        {
            isOver = true;
        }
    }

    /// <summary>
    /// Every flame starts at state 1 with size 0.2, and the total is set to 25.
    /// </summary>
    void RandomAllFireState()
    {
        for(int i = 0; i < fire_button.Count; i++)
        {
            fire_state_dic.Add(i, 1);
            Transform t = fire_button[i].transform.GetChild(0);
            t.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            HCUtils.Show(t);
            int index = i;
            fire_button[i].onClick.AddListener(() => {
                ClickFireOfIndex(index);
            });
        }
        total_degrees = 25;
        UpdateDegreesProgress();
    }

    void ClickFireOfIndex(int clickIdx)
    {
        if (isOver)
        {
            return;
        }
        int stateIdx = fire_state_dic[clickIdx];
        stateIdx++;
        // States run 1, 2, 3 and then wrap to 0, where the flame is hidden.
        stateIdx = stateIdx > 3 ? 0 : stateIdx;
        fire_state_dic[clickIdx] = stateIdx;
        Transform t = fire_button[clickIdx].transform.GetChild(0);
        t.gameObject.SetActive(stateIdx != 0);
        if(stateIdx != 0)
        {
            // The flame grows with its state: 0.2, 0.4, then 0.6.
            t.localScale = stateIdx == 2 ? new Vector3(0.4f, 0.4f, 0.4f) : stateIdx == 1 ? new Vector3(0.2f, 0.2f, 0.2f) : new Vector3(0.6f, 0.6f, 0.6f);
            // Example: going from state 2 to 3 adds 12 - 7 = 5 degrees, and going from 0 to 1 adds
            // 5 - 0 = 5.
            total_degrees = total_degrees + values[stateIdx] - values[stateIdx - 1];
        }
        else
        {
            // Wrapping from 3 to 0 removes the full 12, so one whole cycle nets zero: 5 + 2 + 5 -
            // 12.
            total_degrees = total_degrees - 12;
        }
        UpdateDegreesProgress();
        ShowDegrees();
        // Only exactly 38 completes the task. A higher total needs more clicks to come back down
        // to 38.
        if(total_degrees == 38)
        {
            taskComp.CompleteTask(Vector3.zero);
            isOver = true;
        }
    }

    private void UpdateDegreesProgress()
    {
        // Maps degrees onto a bar height of 80 + 170 × degrees / 60. For example, 38 degrees gives
        // about 187.7.
        float d = (total_degrees) / 60.0f;
        HCUtils.SetSizeDeltaY(degrees, 80 + 170 * d);
    }

    void ShowDegrees(bool isClick = false)
    {
        // A thermometer click is ignored while a bubble is showing; flame clicks always show a new
        // bubble.
        if (isClick && isShow)
        {
            return;          
        }
        isShow = true;
        NormalChatModel temp = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        temp.chatStrDuringTime = 2f;
        temp.ShowChat(chatPos.position, total_degrees + "℃", (model) =>
        {
            model.InPool(0f);
            // The callback returns the bubble to the pool and clears isShow, so the thermometer
            // can show the temperature again.
            isShow = false;
        });
    }
}
