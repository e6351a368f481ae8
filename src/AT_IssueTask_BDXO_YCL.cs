/*
 * Runs a lantern-ordering puzzle. On init the lanterns are moved to a random arrangement of their
 * own start positions, and at least one lantern always moves. The player then swaps lanterns by
 * clicking two in turn. The task completes once every lantern is back where it began. correctIndex
 * holds the shuffle, clickIndex follows the swaps, and isGameOver compares the two.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AT_IssueTask_BDXO_YCL : AT_IssueTask
{
    [Space(20)]
    public Transform[] denglongPos;
    public Sprite[] denglongStartSpr;
    public Sprite[] denglongClickSpr;
    /// <summary>
    ///用于存放灯笼的初始坐标
    /// </summary>
    List<Vector3> startDengLongPos = new List<Vector3>();
    /// <summary>
    /// 用于存放正确对应的灯笼下标
    /// </summary>
    List<int> correctIndex = new List<int>();
    /// <summary>
    /// clickIndex[i] is the slot k whose start position (that of lantern correctIndex[k]) lantern i
    /// currently occupies. It starts as the identity, and each swap exchanges two entries.
    /// </summary>
    List<int> clickIndex = new List<int>();

    /// <summary>
    /// The first lantern of a pending swap, or null when none is selected; lastItemIndex holds its
    /// item index.
    /// </summary>
    Transform lastDengLong;
    int lastItemIndex;

    public override void InitTask()
    {
        base.InitTask();
        RandDengLong();
        for (int i = 0; i < correctIndex.Count; i++)
        {
            clickIndex.Add(i);
        }
    }

    /// <summary>
    ///随机一个乱序的灯笼组
    /// </summary>
    void RandDengLong()
    {
        int index = 0;
        // Rejection sampling builds a permutation of 0..n-1: any draw already in correctIndex is
        // discarded, so the loop ends after n distinct values. Slot k records the position of
        // lantern correctIndex[k].
        while (index < denglongPos.Length)
        {
            int rand = Random.Range(0,denglongPos.Length);
            if(!correctIndex.Contains(rand))
            {
                correctIndex.Add(rand);
                startDengLongPos.Add(denglongPos[correctIndex[index]].localPosition);
                index++;
            }
        }
        for (int i = 0; i < startDengLongPos.Count; i++)
        {
            // An arrangement is applied only if some lantern actually moves. For example, with
            // correctIndex [2,0,1], lantern 0 goes to lantern 2's spot, lantern 1 to lantern 0's,
            // and lantern 2 to lantern 1's.
            if(startDengLongPos[i] != denglongPos[i].localPosition)
            {
                for (int j = 0; j < startDengLongPos.Count; j++)
                {
                    denglongPos[j].localPosition = startDengLongPos[j];
                }
                return;
            }
        }
        // Every lantern would stay where it is, so both lists are cleared and a new shuffle is
        // drawn.
        correctIndex.Clear();
        startDengLongPos.Clear();
        RandDengLong();
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        ClickDengLong(ATelements[clickItemIndex].transform,clickItemIndex);
    }

    void ClickDengLong(Transform thisDengLong,int thisItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if(lastDengLong == null)
        {
            thisDengLong.GetComponent<AT_TaskItem>().ElementContent.SprteR.sprite = denglongClickSpr[thisItemIndex];
            lastDengLong = thisDengLong;
            lastItemIndex = thisItemIndex;
            return;
        }
        // Clicking the selected lantern again cancels the selection and restores its normal
        // sprite.
        if(lastDengLong == thisDengLong)
        {
            lastDengLong.GetComponent<AT_TaskItem>().ElementContent.SprteR.sprite = denglongStartSpr[lastItemIndex];
            lastDengLong = null;
            return;
        }
        // A second, different lantern was clicked. Positions and clickIndex entries are swapped
        // together, so clickIndex keeps describing where each lantern stands.
        Vector3 tempV = thisDengLong.localPosition;
        thisDengLong.localPosition = lastDengLong.localPosition;
        lastDengLong.localPosition = tempV;

        int tempInt = clickIndex[lastItemIndex];
        clickIndex[lastItemIndex] = clickIndex[thisItemIndex];
        clickIndex[thisItemIndex] = tempInt;

        lastDengLong.GetComponent<AT_TaskItem>().ElementContent.SprteR.sprite = denglongStartSpr[lastItemIndex];
        lastDengLong = null;
        isGameOver();
    }
    /// <summary>
    /// Done when every lantern i is back on its own spot: it stands where lantern
    /// correctIndex[clickIndex[i]] stood at the start, so that index must be i.
    /// </summary>
    void isGameOver()
    {
        for (int i = 0; i < correctIndex.Count; i++)
        {
            if(correctIndex[clickIndex[i]] != i)
            {
                
                return;
            }
        }
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
        CompleteTask(Vector3.zero);
    }
}
