/*
 * Plays a bird animation after random waits of 10 to 29 seconds, alternating between a random pick
 * of two clips and a third clip. The task item is moved into view once, by clicking it or
 * achievement item 7.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_KLNL_HGSPB : AT_IssueTask
{
    public Animation anim;

    string[] animNames = { "bird1","bird2"};

    bool isAtLeft = true;

    float total_time = 10;
    float d_t;

    public AT_TaskItem at_taskItem;
    bool isShow;
    // Start is called before the first frame update
    void Start()
    {
        total_time = Random.Range(10, 30);
        at_taskItem.ElementContent.AddL_ClickAction(() => {
            if (isShow) return;
            ShowYuMao();
        });
    }

    private void PlayAnim()
    {
        if (isAtLeft)
        {
            int id = Random.Range(0, 2);
            anim.Play(animNames[id]);
        }
        else
        {
            anim.Play("bird3");
        }
        // Toggling after every play makes the clips alternate: one of bird1 or bird2, then bird3,
        // then a new random pick.
        isAtLeft = !isAtLeft;
    }

    private void Update()
    {
        d_t += Time.deltaTime;
        if(d_t > total_time)
        {
            total_time = Random.Range(10, 30);
            d_t = 0;
            PlayAnim();
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // The first click on item 7 reveals the item and consumes the click, so only later clicks
        // reach the base handling.
        if(clickItemIndex == 7 && !isShow)
        {
            ShowYuMao();
            return;
        }
        base.ClickAchieveItem(clickItemIndex);
    }

    private void ShowYuMao()
    {
        at_taskItem.transform.localPosition = new Vector3(5f, 5.6f, 0);
        isShow = true;
    }
}
