/*
 * Runs a timing task. Clicking an element sends the hudie transform with the same index to pos,
 * over a duration that depends on that index, and each arrival plays shu for a moment. The first
 * arrival starts a half-second check. If every element has arrived by then, prop is revealed and
 * moved to endPos; otherwise a failure window leads to a retry window that offers GameAgain or
 * CloseGame.
 */
using System;
using DG.Tweening;
using DragonBones;
using UnityEngine;

public class AT_TaskBase_GX_BELVEVO : AT_TaskBase
{
	public override void Awake()
	{
		base.Awake();
		// shu starts stopped; isGameOver plays it at each arrival.
		this.shu.animation.Stop(null);
	}

	protected override void InitATItem()
	{
		// startPos is recorded here so GameAgain can put each hudie back; hudie needs at least as
		// many entries as ATelements.
		this.startPos = new Vector3[this.ATelements.Count];
		for (int i = 0; i < this.ATelements.Count; i++)
		{
			this.ATelements[i].ElementContent.SetBoxState(true);
			int tempInt = i;
			this.startPos[i] = this.hudie[i].localPosition;
			// Clearing old actions keeps click handlers from stacking when GameAgain calls this
			// method again.
			this.ATelements[i].ElementContent.RmL_AllAction();
			this.ATelements[i].ElementContent.AddL_ClickAction(delegate()
			{
				this.ClickAchieveItem(tempInt);
			});
		}
	}

	protected override void ClickAchieveItem(int clickItemIndex)
	{
		Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
		this.ATelements[clickItemIndex].ElementContent.SetBoxState(false);
		// The duration is endTime minus 2, 1 or 0 seconds for index 0, 1 or 2. With endTime 3,
		// clicking index 2, then index 1 a second later, then index 0 a second after that lands
		// all three together.
		this.hudie[clickItemIndex].transform.DOLocalMove(this.pos.position, this.endTime - 1f * (2 - clickItemIndex), false).SetEase(Ease.Linear).OnComplete(delegate()
		{
			this.isGameOver(clickItemIndex);
		});
		Debug.Log(this.endTime - 0.8f * (2 - clickItemIndex));
	}

	private void isGameOver(int clickItemIndex)
	{
		this.sum++;
		HCUtils.TimeTween(1f, delegate
		{
			this.shu.animation.Play(null, -1);
		}, delegate()
		{
			this.shu.animation.Stop(null);
		});
		// Only the first arrival schedules the check, so the later ones must arrive inside that
		// half second.
		if (this.sum == 1)
		{
			HCUtils.TimeTween(0.5f, null, delegate()
			{
				if (this.sum >= this.ATelements.Count)
				{
					HCUtils.Show(this.prop.MainObj);
					this.prop.ElementContent.transform.localScale = Vector3.one * 0.6f;
					this.prop.transform.DOLocalMove(this.endPos, 0.7f, false).SetEase(Ease.OutBack).OnComplete(delegate()
					{
						this.prop.Show();
					});
					return;
				}
				MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(delegate
				{
					MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(new Action(this.GameAgain), new Action(this.CloseGame), "胜败乃兵家常事， 您要重新来过吗？", this.achievementID);
				}, "三只蝴蝶没有同时停在树上，树是不会摇晃滴", this.achievementID);
			});
		}
	}

	private void GameAgain()
	{
		this.sum = 0;
		for (int i = 0; i < this.startPos.Length; i++)
		{
			// DOKill stops tweens still in flight so their callbacks cannot call isGameOver after
			// sum is reset.
			this.hudie[i].transform.DOKill(false);
			this.hudie[i].localPosition = this.startPos[i];
		}
		this.InitATItem();
	}

	private void CloseGame()
	{
		this.TaskManualFail();
	}

	public Transform pos;

	public Transform[] hudie;

	public AT_CollectElement prop;

	public float endTime;

	public Vector3 endPos;

	public UnityArmatureComponent shu;

	private Vector3[] startPos;

	private int sum;
}
