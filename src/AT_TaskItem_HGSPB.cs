/*
 * Serves as a fish for the MZJZ task. PlayAnimation stores the task and plays the clip. The clip's
 * event asks that task to splash and clear the fish unless it was clicked.
 */
using UnityEngine;

public class AT_TaskItem_HGSPB : AT_TaskItem
{
    AT_IssueTask_MZJZ_HGSPB cotrl_comp;

    public bool isClickHide;

    public void PlayAnimation(AT_IssueTask_MZJZ_HGSPB comp)
    {
        cotrl_comp = comp;
        transform.GetComponent<Animation>().Play();
    }

    public void AnimationEvent()
    {
        if (isClickHide)
        {
            return;
        }
        cotrl_comp.PlayOnceSprite(true);
    }

    public void ShowChat()
    {
        OnClickChat();
    }

    protected override void OnClickChat()
    {
        base.OnClickChat();
    }
}
