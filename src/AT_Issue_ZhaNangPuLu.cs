/*
 * Hides each light when it is clicked and counts the clicks. The task completes when the count
 * reaches exactly five, whatever the size of lights, and later clicks never complete it again.
 */
using System.Collections.Generic;
using UnityEngine;
//成就：扎囊普陆
public class AT_Issue_ZhaNangPuLu : AT_IssueTask
{
    public List<ElementContent> lights;
    private int closeLights;
    protected override void InitATItem()
    {
        base.InitATItem();
        InitEvent();
    }
    //初始化监听
    private void InitEvent()
    {
        for (int i = 0; i < lights.Count; i++)
        {
            int index = i;
            lights[i].SetL_ClickAction(() =>
            {
                HCUtils.Hide(lights[index].transform);
                closeLights++;
                if (closeLights == 5)
                {
                    CompleteTask(Vector3.zero);
                }
            });
        }
    }
}
