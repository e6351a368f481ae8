/*
 * Runs a one-shot luck check once the issue task is triggered: a single tap wobbles the button,
 * then a roll made at trigger time decides between completing and failing the task.
 */
using UnityEngine;
using DG.Tweening;
using DG.DemiLib;

public class AT_BaseTask_LHCTX_HGSPB : AT_IssueTask
{
    public ElementContent click_button;
    public Transform content;

    private bool isOver = false;
    private int randomValue;

    protected override void ClickTriggerEle()
    {
        base.ClickTriggerEle();
        if (!isTaskTrigger) return;
        // Random.Range with ints excludes the maximum, so the roll is 0 to 9 and only 7, 8 or 9
        // succeed, three chances in ten.
        randomValue = Random.Range(0, 10);
        click_button.SetL_ClickAction(() => {
            if (isOver)
            {
                return;
            }
            isOver = true;
            ResultAction();
        });
    }



    void ResultAction()
    {
        click_button.transform.DORotate(new Vector3(0, 0, -10), 0.1f).OnComplete(() => {
            click_button.transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() => {
                if (randomValue > 6)
                {
                    finishElement.transform.localPosition = new Vector3(-3.2f, 6.56f, 0);
                    finishElement.Show();
                    finishElement.transform.DOLocalMoveY(5.58f, 0.8f).OnComplete(() =>
                    {
                        finishElement.Hide();
                        CompleteTask(Vector3.zero);
                    });
                }
                else
                {
                    // On failure the content moves to world y 5.6 over four seconds and is then
                    // hidden.
                    TaskManualFail();
                    content.DOMoveY(5.6f, 4).OnComplete(() =>
                    {
                        HCUtils.Hide(content);
                    });
                }
            });
        });
    }
}
