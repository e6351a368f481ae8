/*
 * Loops an item between hidden and shown. After a random wait it scales and moves over 0.5 s to a
 * random show point or to the hide point, then schedules the opposite step. KillAnimation sets a
 * stop flag and kills the pending wait.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AT_TaskItem_MZWW_HGSPB : AT_TaskItem
{
    public List<Vector3> showPoss = new List<Vector3>();
    public Vector3 hidePos;

    Tween tween;

    bool isStop=false;

    // Start is called before the first frame update
    void Start()
    {
        StartPlayAnim(true);
    }

    void StartPlayAnim(bool isShow)
    {
        if (isStop)
        {
            return;
        }
        int max = isShow ? 10 : 7;
        // The wait before showing is 5 to 9 s, and the wait before hiding is 3 to 6 s.
        int time = Random.Range(isShow ? 5 : 3, max);
        tween = HCUtils.TimeTween(time, null,()=> {
            transform.DOScale(isShow ? 0.5f : 0f, 0.5f);
            transform.DOLocalMove(isShow ? showPoss[Random.Range(0, showPoss.Count)] : hidePos, 0.5f).OnComplete(() => {
                StartPlayAnim(!isShow);
            });
        });
    }

    public void KillAnimation()
    {
        isStop = true;
        tween.Kill();
    }
}
