/*
 * Shows one random light at a time. Clicking it hides it and removes it from lights, then another
 * is shown, and the task completes once the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

//顶天立地
public class AT_Issue_TianZhu : AT_IssueTask
{
	public List<ElementContent> lights;
	private bool isComplete;

	protected override void InitATItem()
	{
		base.InitATItem();
		ShowLight();
	}

	private void ShowLight()
	{
		//随机一个灯熄灭
		int idx = Random.Range(0, lights.Count);
		var light = lights[idx];
		light.SetL_ClickAction(() =>
		{
			if (isComplete) return;
			HCUtils.Hide(light.transform);
			lights.RemoveAt(idx);
			if (lights.Count > 0)
			{
				ShowLight();
			}
			else
			{
				isComplete = true;
				CompleteTask(Vector3.zero);
			}
		});
		HCUtils.Show(light.transform);
	}
}
