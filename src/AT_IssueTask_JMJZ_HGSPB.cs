using DG.Tweening;
using UnityEngine;

/// <summary>
/// Item 5 only counts once the p66 click has moved both chat elements into place. Item 0 also opens
/// the chat on pJI.
/// </summary>
public class AT_IssueTask_JMJZ_HGSPB : AT_IssueTask
{
    public ChatElement p65;
    public AT_TaskItem_HGSPB p66;
    public AT_TaskItem_HGSPB pJI;
    bool isShow;

    void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    void OnLevelDataLoaded()
    {
        // Slot 13 of the achievement flags. Once it is complete, the click handler is never
        // attached.
        if (!MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[13])
        {
            p66.ElementContent.SetClickState(true);
            p66.ElementContent.SetL_ClickAction(() =>
            {
                // isShow stays true from here on, so the repositioning and chat setup run at most
                // once.
                if (isShow) return;
                isShow = true;
                p65.transform.localPosition = new Vector3(-4.8f, -1.8f,0);
                p65.Init_Chat(true, "妈妈呀！！！你为什么追我！");
                p66.transform.localPosition = new Vector3(-4.4f, -1f, 0);
                p66.Init_Chat();
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // A click on item 5 before p66 has been clicked is dropped without reaching the base
        // handler.
        if(clickItemIndex == 5 && !isShow)
        {
            return;
        }

        base.ClickAchieveItem(clickItemIndex);

        if (clickItemIndex == 0)
        {
            pJI.ShowChat();
        }
    }
}
