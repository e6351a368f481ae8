/*
 * Controls a sliding lattice and an element that opens game panel 1. The lattice is shown raised
 * on Start and hidden when the task begins; after the item is collected, its switch toggles it up
 * and down. isComplete and isTaskOver together decide whether the element may still open the
 * panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AT_IssueTask_FJQB_EMS : AT_TaskBase
{
	public ElementContent elementContent;
	public Transform lattice;
	public ElementContent latticeSwitch;
	private bool isComplete = true;
	private bool isOpen;
	private bool isTaskOver;

	void Start()
	{
		elementContent.SetL_ClickAction(() =>
		{
			if (isComplete || isTaskOver)
				return;
			MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
		});
		OpenDarkLattice();
	}

	public override void InitTask()
	{
		base.InitTask();
		isComplete = false;
		HCUtils.Show(elementContent.gameObject);
		HCUtils.Hide(lattice.parent);
		MoveLattice(false);
	}

	public void OpenDarkLattice()
	{
		HCUtils.Hide(elementContent.gameObject);
		HCUtils.Show(lattice.parent);
		MoveLattice(true);
	}

	void MoveLattice(bool isUP)
	{
		isOpen = isUP;
		if (isUP)
		{
			// The lattice rises to local Y 0.6 and drops to 0 over 0.3 s; isOpen records the
			// direction so the toggle set in TaskGot can reverse it.
			lattice.DOLocalMoveY(0.6f, 0.3f);
			if (!isComplete)
				latticeSwitch.SetBoxState(false);
		}
		else
		{
			lattice.DOLocalMoveY(0, 0.3f);
			if (isComplete)
				latticeSwitch.SetBoxState(true);
		}
	}

	public void CompleteTask()
	{
		isTaskOver = true;
	}

	public override void TaskGot()
	{
		Debug.Log("任务物品收集");
		if (!MonoSingleton<LevelSceneMananger>.Instance.CollectBox.GotAchieveItem(this))
		{
			Debug.Log("收集失败！");
			return;
		}
		Debug.Log("收集成功！");
		finishElement.Hide();
		finishElement.KillTween();
		isTaskGet = true;
		isComplete = true;
		latticeSwitch.SetBoxState(true);
		latticeSwitch.SetL_ClickAction(() => {
			MoveLattice(!isOpen);
		});
	}
}
