/*
 * Runs a sorting puzzle. InitTask deals the sprPaiBian sprites to the elements in shuffled order,
 * and the player swaps them two at a time. A first click selects an element and scales it up, a
 * click on the same element deselects it, and a click on another element swaps index and sprite
 * between the two. After each swap IsGameOver checks that every item in aT_TaskItem_YLP_TWGs holds
 * the index of its own position; if so, all elements are disabled and the task completes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_YLP_BELVEVO : AT_IssueTask
{
	public override void InitTask()
	{
		base.InitTask();
		this.sortIndex = new List<int>();
		int pickedCount = 0;
		// Draws random indexes until each of 0 to Length-1 has been taken once, giving a
		// permutation; ATelements.Count must not exceed sprPaiBian.Length.
		while (pickedCount < this.sprPaiBian.Length)
		{
			int randomIndex = UnityEngine.Random.Range(0, this.sprPaiBian.Length);
			if (!this.sortIndex.Contains(randomIndex))
			{
				this.sortIndex.Add(randomIndex);
				pickedCount++;
			}
		}
		// If the first slot drew index 1, it trades places with the second slot, so element 0
		// never starts with sprite 1.
		if (this.sortIndex[0] == 1)
		{
			this.sortIndex[0] = this.sortIndex[1];
			this.sortIndex[1] = 1;
		}
		for (int i = 0; i < this.ATelements.Count; i++)
		{
			((AT_TaskItem_YLP_BELVEVO)this.ATelements[i]).SetImage(this.sortIndex[i], this.sprPaiBian[this.sortIndex[i]]);
		}
	}

	protected override void InitATItem()
	{
		for (int i = 0; i < this.ATelements.Count; i++)
		{
			this.ATelements[i].ElementContent.SetBoxState(true);
			AT_TaskItem_YLP_BELVEVO tempItem = (AT_TaskItem_YLP_BELVEVO)this.ATelements[i];
			this.ATelements[i].ElementContent.AddL_ClickAction(delegate()
			{
				this.ClickPaiBian(tempItem);
			});
		}
	}

	private void ClickPaiBian(AT_TaskItem_YLP_BELVEVO thisPaibian)
	{
		Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
		if (this.lastPaiBian == null)
		{
			this.lastPaiBian = thisPaibian;
			this.lastPaiBian.transform.DOScale(1.2f, 0.5f).SetEase(Ease.OutBack);
			// Right after the assignment this comparison holds, so a first click only selects.
			if (this.lastPaiBian == thisPaibian)
			{
				return;
			}
		}
		else if (this.lastPaiBian == thisPaibian)
		{
			this.lastPaiBian.transform.DOScale(1f, 0.5f).SetEase(Ease.InQuad);
			this.lastPaiBian = null;
			return;
		}
		int lastIndex = this.lastPaiBian.index;
		int thisIndex = thisPaibian.index;
		// Example: the selected item holds index 2 and the clicked item holds index 0; afterwards
		// they hold 0 and 2. SetImage also resets both scales to one.
		this.lastPaiBian.SetImage(thisIndex, this.sprPaiBian[thisIndex]);
		thisPaibian.SetImage(lastIndex, this.sprPaiBian[lastIndex]);
		this.lastPaiBian.transform.DOScale(1f, 0.5f).SetEase(Ease.InQuad);
		this.lastPaiBian = null;
		if (this.IsGameOver())
		{
			for (int i = 0; i < this.ATelements.Count; i++)
			{
				this.ATelements[i].ElementContent.SetBoxState(false);
			}
			this.CompleteTask(Vector3.zero);
		}
	}

	private bool IsGameOver()
	{
		for (int i = 0; i < this.aT_TaskItem_YLP_TWGs.Count; i++)
		{
			if (this.aT_TaskItem_YLP_TWGs[i].index != i)
			{
				return false;
			}
		}
		return true;
	}

	public List<AT_TaskItem_YLP_BELVEVO> aT_TaskItem_YLP_TWGs;

	public Sprite[] sprPaiBian;

	private List<int> sortIndex;

	private AT_TaskItem_YLP_BELVEVO lastPaiBian;
}
