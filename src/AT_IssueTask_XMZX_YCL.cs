/*
 * Runs a sliding puzzle. Each of up to four pieces moves along a straight track, split into
 * moveAllCount steps toward its endPos, one step per click. moveNumber tracks each piece's step,
 * and the piece reverses direction at either end. The task completes only when every piece sits at
 * step moveAllCount at the same time.
 */
using UnityEngine;
using HyBrid;
using DG.Tweening;

public class AT_IssueTask_XMZX_YCL : AT_IssueTask
{
    [Space(20)]
    public Transform[] endPos;
    /// <summary>
    /// The number of steps in every track. It is also the step value that each piece must hold at
    /// the same time for completion.
    /// </summary>
    public int moveAllCount;
    private Vector3[] moveDistance;
    private int[] moveNumber;

    /// <summary>
    /// Step direction per piece: +1 toward endPos, -1 back. ChangeMove flips it, and its four
    /// entries cap the puzzle at four pieces.
    /// </summary>
    private int[] addClick = new int[]{1,1,1,1};

    private void Start()
    {
        moveDistance = new Vector3[endPos.Length];
        moveNumber = new int[endPos.Length];
        for (int i = 0; i < endPos.Length; i++)
        {
            // The step vector is a fraction of the distance from each piece's starting position to
            // its end. A piece 3 units from its end with moveAllCount = 3 moves 1 unit per click.
            moveDistance[i] = (endPos[i].position - ATelements[i].transform.position) / moveAllCount;
        }
    }

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].InitControlAndID<AT_IssueTask_XMZX_YCL>(this);
            // A per-iteration copy, so that each click action keeps its own index rather than the
            // shared loop variable.
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(temp); });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        
        // Every case applies the same step, and an index above 3 does not move at all.
        switch (clickItemIndex)
        {
            case 0:
            {
                ATelements[clickItemIndex].transform.position = ATelements[clickItemIndex].transform.position + moveDistance[clickItemIndex];
                break;
            }
            case 1:
            {
                ATelements[clickItemIndex].transform.position = ATelements[clickItemIndex].transform.position + moveDistance[clickItemIndex];
                break;
            }
            case 2:
            {
                ATelements[clickItemIndex].transform.position = ATelements[clickItemIndex].transform.position + moveDistance[clickItemIndex];
                break;
            }
            case 3:
            {
                ATelements[clickItemIndex].transform.position = ATelements[clickItemIndex].transform.position + moveDistance[clickItemIndex];
                break;
            }
        }

        // With moveAllCount = 3, the clicks take a piece through steps 1, 2 and 3. It flips at 3,
        // and the next click returns it to step 2.
        moveNumber[clickItemIndex] += addClick[clickItemIndex];
        
        Debug.Log(moveNumber[clickItemIndex] + "：" + clickItemIndex);
        // A piece reverses at step 0 and at step moveAllCount, so it shuttles back and forth along
        // its track.
        if (moveNumber[clickItemIndex] == 0 || moveNumber[clickItemIndex] == moveAllCount)
            ChangeMove(clickItemIndex);

        IsGameOver();
    }

    private void ChangeMove(int index)
    {
        // Both the vector and the counter increment are negated, so the position and moveNumber
        // stay in step.
        moveDistance[index] = -moveDistance[index];
        addClick[index] = -addClick[index];
    }

    private void IsGameOver()
    {
        // A piece that has bounced back from the end fails the check, so the player has to stop
        // each piece exactly at its end.
        for (int i = 0; i < moveNumber.Length; i++)
        {
            if (moveNumber[i] != moveAllCount)
            {
                return;
            }
        }

        for (int i = 0; i < ATelements.Count; i++)
        {
            // The pieces are made unclickable before completion so that no further click can move
            // them off their ends.
            ATelements[i].ElementContent.SetBoxState(false);
        }

        CompleteTask(Vector3.zero);
    }
}
