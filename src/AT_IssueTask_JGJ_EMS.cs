/*
 * Adds a shake reaction to three of this task's elements. In Start, elements 0, 2 and 3 get a
 * click action that shakes their third child and shows the item's chat. ClickAchieveItem counts
 * shakes per index in clickIdxTimes and hides the child on the third one. Both paths share the
 * busy flags in clicks, so a new shake on an element waits until the previous shake's completion
 * callback clears its flag.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_JGJ_EMS : AT_IssueTask
{
    Dictionary<int, int> clickIdxTimes= new Dictionary<int, int>();
    private List<bool> clicks = new List<bool>();
    private void Start()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            clicks.Add(false);
            int idx = i;
            if (i==0||i==2||i==3)
            {
                clickIdxTimes.Add(i,0);
                ATelements[i].ElementContent.SetL_ClickAction(() =>
                {
                    if (clicks[idx])
                    {
                        return;
                    }
                    clicks[idx] = true;
                    var transform = ATelements[idx].MainObj.transform.GetChild(2);
                    ShakingObject(transform,transform.position,6,true,()=>
                    {
                        clicks[idx] = false;
                    });
                    ATelements[idx].GetComponent<AT_TaskItem_EMS>().ClickChat();
                });
            }
        }
    }

    protected override void InitATItem()
    {
        base.InitATItem();
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        try
        {
            if (clicks[clickItemIndex])
            {
                return;
            }
            clicks[clickItemIndex] = true;

            // An index with no counter, such as 1 or one removed after its third shake, throws
            // KeyNotFoundException here, and the catch hands the click to the base handler.
            var times = clickIdxTimes[clickItemIndex];
            times++;
            clickIdxTimes[clickItemIndex] = times;
            // Example: the third accepted click on element 2 gives times 3, so the child is hidden
            // when its shake ends and the counter is dropped.
            if (times==3)
            {
                var transform = ATelements[clickItemIndex].MainObj.transform.GetChild(2);
                ShakingObject(transform,transform.position,6,true,()=>
                {
                    transform.gameObject.SetActive(false);
                    clicks[clickItemIndex] = false;

                });
                clickIdxTimes.Remove(clickItemIndex);
            }
            else
            {
                var transform = ATelements[clickItemIndex].MainObj.transform.GetChild(2);
                ShakingObject(transform,transform.position,6,true,()=>
                {
                    clicks[clickItemIndex] = false;
                });
            }
        }
        catch
        {
            base.ClickAchieveItem(clickItemIndex);
        }
    }

    /// <summary>
    /// Recurses once per move. With times 6 it makes six 0.2 s moves, alternating 0.1 above and
    /// below pos (1.2 s in all), then puts the object back on pos and runs the callback. pos is a
    /// Vector2, so every target and the final reset set z to 0.
    /// </summary>
    private void ShakingObject(Transform transform,Vector2 pos,int times,bool isTop, System.Action _action=null)
    {
        times--;
        if (times<0)
        {
            transform.position = pos;
            _action?.Invoke();
            return;
        }
        var changeVector = isTop? new Vector2(pos.x,pos.y+0.1f):new Vector2(pos.x,pos.y-0.1f);
        transform.DOMove(changeVector,0.2f).OnComplete(()=>
        {
            ShakingObject(transform,pos,times,!isTop,_action);
        });
    }
}
