/*
 * Runs a guess-the-hiding-place task: InitTask shows one object, hides the other and secretly
 * picks one of elements 0-3. Any item click turns every box off. A right guess nudges that element
 * aside and re-arms only it, and its next click completes the task. A wrong guess shows a fail
 * window and then a retry window, whose buttons either reopen every box or fail the task.
 */
using System;
using UnityEngine;

public class AT_IssueTask_NMJ_BELVEVO : AT_IssueTask
{
    public GameObject mianju;
    public GameObject didi;

    private int tempIndex;

    public override void InitTask()
    {
        base.InitTask();
        HCUtils.Show(mianju);
        HCUtils.Hide(didi);
        // The int overload excludes the upper bound, so tempIndex is 0-3, and GameAgain does not
        // roll it again.
        tempIndex = UnityEngine.Random.Range(0, 4);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }

        if (tempIndex == clickItemIndex)
        {
            // Translate defaults to the element's own space, so this moves it 0.2 units along its
            // local right axis.
            ATelements[clickItemIndex].transform.Translate(Vector3.right * 0.2f);
            ATelements[clickItemIndex].ElementContent.SetBoxState(true);
            ATelements[clickItemIndex].ElementContent.RmL_AllAction();
            ATelements[clickItemIndex].ElementContent.SetL_ClickAction(delegate
            {
                ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
                if (isEleShowEffect)
                    ATelements[clickItemIndex].ShowEffect();
                HCUtils.Show(didi);
                CompleteTask(Vector3.zero);
            });
        }
        else
        {

            ATelements[clickItemIndex].ElementContent.SetBoxState(true);
            ATelements[clickItemIndex].Init_Chat(true, "不在我这里哦！");
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(delegate
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(new Action(GameAgain), new Action(CloseGame), "再试试吧，要在剩下的石狮子里面找哦", achievementID);
            }, "弟弟没有躲在这个石狮子后面~", achievementID);
        }
    }

    /// <summary>
    /// A retry reopens every box, including the wrongly guessed one, with the same hidden index.
    /// </summary>
    private void GameAgain()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(true);
        }
    }

    /// <summary>
    /// Closes every box before failing the task.
    /// </summary>
    private void CloseGame()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
        TaskManualFail();
    }
}
