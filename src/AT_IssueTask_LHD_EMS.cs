/*
 * Runs a lights puzzle in which clicking an element toggles the lights of its two neighbours, not
 * its own. Saved completion flag 2 lights every lamp on load. Otherwise each light that is turned
 * on schedules CheckResult, which completes the task and disables the element boxes once every
 * light's second child is active.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_LHD_EMS : AT_IssueTask
{
    private bool isComplete;
    private bool closeLight;
    public Transform lights;
    void Start()
    {
        // The saved completion flags are read once the level's data is loaded: read here in Start
        // they were still the default list (all false), so a finished task was set up as unfinished.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
    }

    void OnLevelDataLoaded()
    {
        isComplete = LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo()[2];
        if (isComplete)
        {
            for (int i = 0; i < lights.childCount; i++)
            {
                lights.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
        }
    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isComplete)
        {
            return;
        }
        // Element and light indices line up: clicking 0 toggles only light 1, and clicking the
        // last element toggles only the light before it.
        var prevIdx = clickItemIndex - 1;
        var nextIdx = clickItemIndex + 1;
        if (prevIdx>=0)
        {
            var light = lights.GetChild(prevIdx).GetChild(1).gameObject;
            ChangeLightState(light);
        }

        if (nextIdx<lights.childCount)
        {
            var light = lights.GetChild(nextIdx).GetChild(1).gameObject;
            ChangeLightState(light);
        }
    }

    private void ChangeLightState(GameObject light)
    {
        var sprite = light.GetComponent<SpriteRenderer>();
        if (light.activeSelf)
        {
            // closeLight is shared by both toggles of one click, so the later toggle decides its
            // value. A click that lights its previous neighbour but darkens the next one leaves it
            // true, so the check scheduled 1.5 s later returns early.
            closeLight = true;
            sprite.DOFade(0, 1f).OnComplete(() =>
            {
                light.SetActive(false);
            });
        }
        else
        {
            closeLight = false;
            sprite.Alpha(0);
            light.SetActive(true);
            sprite.DOFade(1, 1f).OnComplete(() =>
            {
                HCUtils.TimeTween(0.5f, null, CheckResult);
            });
        }
    }

    private void CheckResult()
    {
        if (isComplete||closeLight)
        {
            return;
        }
        for (int i = 0; i < lights.childCount; i++)
        {
            if (!lights.GetChild(i).GetChild(1).gameObject.activeSelf)
            {
                return;
            }
        }
        isComplete = true;
        CompleteTask(Vector3.zero);
        for (var i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
    }
}
