/*
 * Ends the trigger's task. On success EMark shrinks and QMark pops in; one click then shows endStr
 * and switches to panel nextSceneIndex. On failure EMark is cleared and the fail chat is set.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TriggerElement_RCZB_BELVEVO : AT_TriggerElement
{
	public override void TaskEnd(bool isSuc, string failStr = "下次再来帮我把！")
	{
		// Clicks stay off while the marks animate; SUC turns them back on.
		base.ElementContent.SetClickState(false);
		if (isSuc)
		{
			this.seq = DOTween.Sequence();
			this.QMark.transform.localScale = Vector3.zero;
			HCUtils.Show(this.QMark.gameObject);
			this.seq.Append(this.EMark.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack)).Append(this.QMark.transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack)).OnComplete(new TweenCallback(SUC));
			return;
		}
		base.SetMarkState(this.EMark, false, new TweenCallback(FAIL));
		base.ElementContent.RmL_AllAction();

		void SUC()
		{
			base.ElementContent.SetClickState(true);
			// SetL_ClickAction replaces any earlier handler, and the handler switches clicking off
			// again, so it runs once.
			base.ElementContent.SetL_ClickAction(delegate()
			{
				base.ElementContent.SetClickState(false);
				HCUtils.TimeTween(3.5f, delegate()
				{
					MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(this.endStr, this.ChatPos.position, this.isTopElement, delegate()
					{
						this.isShowingChat = false;
					}, this.ChatPos, this.strLimit, 0, ChatOffset.mid);
				}, delegate()
				{
					// Closes the current panel before opening the next one and hiding lastTC.
					MonoSingleton<LevelSceneMananger>.Instance.CloseGamePanel();
					MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(this.nextSceneIndex);
					HCUtils.Hide(this.lastTC);
				});
			});
		}

		void FAIL()
		{
			// An empty failStr falls back to the same default text as the parameter.
			if (string.IsNullOrEmpty(failStr))
			{
				this.Init_Chat(true, "下次再来帮我把！");
			}
			else
			{
				this.Init_Chat(true, failStr);
			}
			if (this.WMark != null)
			{
				base.SetMarkState(this.WMark, true, null);
			}
		}
	}

	[Space(10f)]
	public string endStr;

	public GameObject lastTC;

	public int nextSceneIndex;

	private Sequence seq;
}
