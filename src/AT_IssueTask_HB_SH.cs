/*
 * Runs a chance-based achieve-item game. Each click opens a box, reveals a sprite and rolls
 * whether that box holds the winning double figure. A win closes all boxes and completes the task
 * after one second. A third losing click disables clicks and, after one second, opens a failure
 * window and then a retry prompt whose answers call GameAgain or CloseGame. count and randIndex
 * are shared across clicks; GameAgain resets count but leaves randIndex as it is.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_HB_SH : AT_IssueTask
{
    public Sprite openSpr;
    public Sprite[] person;
    public Sprite doubleperson;
    public SpriteRenderer[] sprRender;
    /// <summary>
    /// Exclusive upper bound of the win roll. It drops by one per click and is held at 1, so once
    /// it is 1, Random.Range(0, 1) returns 0 and the roll wins.
    /// </summary>
    private int randIndex = 9;
    private int count = 0;

    protected override void ClickAchieveItem(int clickItemIndex)

    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        ATelements[clickItemIndex].ElementContent.SprteR.sprite = openSpr;



        count += 1;
        if (IsGameOver(clickItemIndex))
        {
            for (int i = 0; i < ATelements.Count; i++)
            {
                ATelements[i].ElementContent.SetBoxState(false);
                
            }

            HCUtils.TimeTween(1f, null, () =>
            {
                CompleteTask(Vector3.zero);

            });

        }
        else
        {
            // A round ends only on its third non-winning click; GameAgain sets count back to zero
            // and re-enables clicks.
            if (count == 3)
            {
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ATelements[i].ElementContent.SetClickState(false);
                }

                HCUtils.TimeTween(1f, null, () =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                        {
                            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(
                                GameAgain, CloseGame, "胜败乃兵家常事， 您要重新来过吗？", achievementID);
                        }, "", achievementID
                    );
                });
            }
        }
      
    }

    void CloseGame()
    {
        TaskManualFail();
    }

    void GameAgain()
    {
        count = 0;
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetClickState(true);
        }

     
    }

    /// <summary>
    /// 随机判断游戏
    /// </summary>
    bool IsGameOver(int index)
    {
        HCUtils.Show(sprRender[index].gameObject);


        // Worked example: the first click rolls 0..8, a 1 in 9 chance of 0. The second rolls 0..7,
        // and so on. The ninth click rolls Range(0, 1), which wins; randIndex would then reach 0
        // and is set back to 1.
        int roll = Random.Range(0, randIndex);
        randIndex--;
        if (randIndex == 0)
        {
            randIndex = 1;
        }

        if (roll < 1)
        {
            sprRender[index].sprite = doubleperson;
            return true;
        }

        sprRender[index].sprite = person[Random.Range(0, person.Length)];
        return false;
    }
}
