/*
 * Runs a three-stage pairing puzzle in which count is the current stage. InitATItem activates the
 * elements and starts correctIma[count] pulsing. Each click shows that element's yellowIma
 * highlight. A second click on a different element switches off every element's box, slides both
 * highlights to the centre and then checks the pair against the stage. A right pair blackens the
 * two startIma sprites and moves count on to the next hint image. The third right pair fades
 * everything out and completes the task, while any wrong pair shows errorIma[count] and opens the
 * challenge-fail window, whose callback fails the task.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_ZNBF_BELVEVO : AT_IssueTask
{
	protected override void InitATItem()
	{
		for (int i = 0; i < this.ATelements.Count; i++)
		{
			this.ATelements[i].gameObject.SetActive(true);
			AT_TaskItem_ZNBF_BELVEVO tempItem = (AT_TaskItem_ZNBF_BELVEVO)this.ATelements[i];
			this.ATelements[i].ElementContent.AddL_ClickAction(delegate()
			{
				this.ClickPaiBian(tempItem);
			});
		}
		this.correctIma[this.count].gameObject.SetActive(true);
		// SetLoops(-1) with Yoyo keeps this fade to 0.2 over 2 seconds running back and forth with
		// no end.
		this.correctIma[this.count].DOFade(0.2f, 2f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
	}

	private void ClickPaiBian(AT_TaskItem_ZNBF_BELVEVO thisItem)
	{
		Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
		this.yellowIma[thisItem.index].SetActive(true);
		this.yellowIma[thisItem.index].transform.position = thisItem.transform.position;
		if (this.lastItem == null)
		{
			this.lastItem = thisItem;
			// The stored item equals the clicked one right after the assignment, so a first click
			// always returns here.
			if (this.lastItem == thisItem)
			{
				return;
			}
		}
		else if (this.lastItem == thisItem)
		{
			this.yellowIma[thisItem.index].SetActive(false);
			this.lastItem = null;
			return;
		}
		// Each stage accepts one pair, in either order: stage 0 takes indexes 4 and 5 (sum 9),
		// stage 1 takes 2 and 3 (sum 5), stage 2 takes 0 and 1 (sum 1). Example: in stage 0,
		// picking 3 and then 6 also sums to 9 but fails, because the second index is neither 4 nor
		// 5.
		switch (this.count)
		{
		case 0:
			if (this.lastItem.index + thisItem.index == 9 && (thisItem.index == 4 || thisItem.index == 5))
			{
				this.ImaMove(this.yellowIma[thisItem.index], this.yellowIma[this.lastItem.index], delegate()
				{
					// lastItem must still be set when this callback runs; CorrectAction reads it
					// and clears it only at its end.
					this.ChangeIma(thisItem.index, this.lastItem.index);
					this.CorrectAction(this.yellowIma[thisItem.index], this.yellowIma[this.lastItem.index]);
				});
				return;
			}
			this.ImaMove(this.yellowIma[thisItem.index], this.yellowIma[this.lastItem.index], delegate()
			{
				this.ErrorAction(this.yellowIma[thisItem.index], this.yellowIma[this.lastItem.index]);
			});
			return;
		case 1:
			if (this.lastItem.index + thisItem.index == 5 && (thisItem.index == 2 || thisItem.index == 3))
			{
				this.ImaMove(this.yellowIma[thisItem.index], this.yellowIma[this.lastItem.index], delegate()
				{
					this.ChangeIma(thisItem.index, this.lastItem.index);
					this.CorrectAction(this.yellowIma[thisItem.index], this.yellowIma[this.lastItem.index]);
				});
				return;
			}
			this.ImaMove(this.yellowIma[thisItem.index], this.yellowIma[this.lastItem.index], delegate()
			{
				this.ErrorAction(this.yellowIma[thisItem.index], this.yellowIma[this.lastItem.index]);
			});
			return;
		case 2:
			if (this.lastItem.index + thisItem.index == 1 && (thisItem.index == 0 || thisItem.index == 1))
			{
				this.ImaMove(this.yellowIma[thisItem.index], this.yellowIma[this.lastItem.index], delegate()
				{
					this.ChangeIma(thisItem.index, this.lastItem.index);
					this.yellowIma[thisItem.index].gameObject.SetActive(false);
					this.yellowIma[this.lastItem.index].gameObject.SetActive(false);
					HCUtils.TimeTween(0.5f, delegate
					{
						// Fades out the last hint. It then reactivates every element, deactivates
						// those paired with startIma while fading those sprites, and completes the
						// task at the origin.
						this.correctIma[this.count].DOFade(0f, 1f).OnComplete(delegate()
						{
							for (int i = 0; i < this.ATelements.Count; i++)
							{
								this.ATelements[i].gameObject.SetActive(true);
							}
							for (int j = 0; j < this.startIma.Length; j++)
							{
								this.startIma[j].DOFade(0f, 1f);
								this.ATelements[j].gameObject.SetActive(false);
							}
							this.CompleteTask(Vector3.zero);
							this.correctIma[this.count].gameObject.SetActive(false);
						});
					}, null);
					// Cleared at once, before the timed fade sequence runs.
					this.lastItem = null;
				});
				return;
			}
			this.ImaMove(this.yellowIma[thisItem.index], this.yellowIma[this.lastItem.index], delegate()
			{
				this.ErrorAction(this.yellowIma[thisItem.index], this.yellowIma[this.lastItem.index]);
			});
			return;
		}
	}

	private void CorrectAction(GameObject a, GameObject b)
	{
		a.SetActive(false);
		b.SetActive(false);
		// count advances only inside this timed callback, while ActiveIma and the lastItem reset
		// below run straight away.
		HCUtils.TimeTween(0.5f, delegate
		{
			this.correctIma[this.count].DOFade(0f, 1f);
			// The count++ inside the index hides the current hint before moving to the next one;
			// correctIma needs at least three entries, because the last stage is count 2.
			this.correctIma[this.count++].gameObject.SetActive(false);
			this.correctIma[this.count].gameObject.SetActive(true);
			this.correctIma[this.count].DOFade(1f, 1f).OnComplete(delegate()
			{
				this.correctIma[this.count].DOFade(0.2f, 2f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
			});
		}, null);
		this.ActiveIma();
		this.lastItem = null;
	}

	private void ErrorAction(GameObject a, GameObject b)
	{
		a.SetActive(false);
		b.SetActive(false);
		// Both delegates index by count, which stays at the failing stage. The second hides the
		// hint, fades out the error image, opens the fail window and clears the board.
		HCUtils.TimeTween(0.5f, delegate
		{
			this.errorIma[this.count].gameObject.SetActive(true);
		}, delegate()
		{
			this.correctIma[this.count].DOFade(0f, 0f);
			this.correctIma[this.count].gameObject.SetActive(false);
			this.errorIma[this.count].DOFade(0f, 1f).OnComplete(delegate()
			{
				this.errorIma[this.count].gameObject.SetActive(false);
			});
			MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(delegate
			{
				this.TaskManualFail();
			}, "", this.achievementID);
			// Indexes ATelements by startIma.Length, so there must be at least as many elements as
			// startIma entries.
			for (int i = 0; i < this.startIma.Length; i++)
			{
				this.startIma[i].DOFade(0f, 1f);
				this.ATelements[i].gameObject.SetActive(false);
			}
		});
		this.lastItem = null;
	}

	private void ImaMove(GameObject a, GameObject b, TweenCallback action)
	{
		// Switches every element's box off first; ActiveIma turns them back on only after a right
		// pair.
		this.CloseIma();
		// Only a's tween carries the callback; both take 0.5 s, so they land together.
		a.transform.DOLocalMove(Vector3.zero, 0.5f, false).SetEase(Ease.InOutQuad).OnComplete(action);
		b.transform.DOLocalMove(Vector3.zero, 0.5f, false).SetEase(Ease.InOutQuad);
	}

	private void ChangeIma(int aIndex, int bIndex)
	{
		this.startIma[aIndex].color = Color.black;
		this.startIma[bIndex].color = Color.black;
	}

	private void ActiveIma()
	{
		for (int i = 0; i < this.ATelements.Count; i++)
		{
			// Elements whose renderer has been turned exactly black stay disabled.
			if (this.ATelements[i].ElementContent.SprteR.color != Color.black)
			{
				this.ATelements[i].ElementContent.SetBoxState(true);
			}
		}
	}

	private void CloseIma()
	{
		for (int i = 0; i < this.ATelements.Count; i++)
		{
			this.ATelements[i].ElementContent.SetBoxState(false);
		}
	}

	public SpriteRenderer[] startIma;

	public GameObject[] yellowIma;

	public SpriteRenderer[] errorIma;

	public SpriteRenderer[] correctIma;

	public SpriteRenderer guang;

	private int count;

	private AT_TaskItem_ZNBF_BELVEVO lastItem;
}
