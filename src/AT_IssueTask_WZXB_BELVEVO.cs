/*
 * Runs a find-items task whose chat text shows three counters, one per element. Clicking the
 * trigger first asks CollectBox to accept the task. If it does, the task starts, SetStr builds the
 * counter text, the chat shows it and InitATItem arms the elements. Each found element adds one to
 * its slot in item, the chat text is rebuilt and flashed, and the task completes once nowCount
 * reaches a nonzero setCount.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_WZXB_BELVEVO : AT_IssueTask
{
	public override void Awake()
	{
		base.Awake();
		// item gets one slot per element, but SetStr reads indexes 0 to 2, so at least three
		// elements are needed.
		this.item = new int[this.ATelements.Count];
	}

	protected override void ClickTriggerEle()
	{
		// isChatAni blocks repeat clicks while a chat animates; the callback given to ShowChat or
		// ReShowChat clears it.
		if (this.isChatAni)
		{
			return;
		}
		this.isChatAni = true;
		if (!this.isTaskTrigger)
		{
			if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, base.GetTaskCountInfo(false)))
			{
				this.TriggerTask();
				this.triggerEle.TriggerGame();
				this.SetStr();
				this.chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(this.triggerEle.isTopElement);
				this.chatModel.ShowChat(this.triggerEle.ChatPos.position, this.triggerChatStr, this.GetChatStr(), delegate()
				{
					this.isChatAni = false;
				}, false, ChatOffset.mid);
				this.InitATItem();
				return;
			}
			this.FailToCLick();
		}
		else
		{
			this.chatModel.ReShowChat(this.triggerEle.ChatPos.position, delegate()
			{
				this.isChatAni = false;
			});
		}
	}

	protected override void ClickAchieveItem(int clickItemIndex)
	{
		Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
		this.ATelements[clickItemIndex].ElementContent.SetBoxState(false);
		this.AddTaskInfo();
		MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, base.GetTaskCountInfo(false));
		this.SetTaskInfo(clickItemIndex);
		this.SetStr();
		this.chatModel.FlashChatStr(this.triggerChatStr, this.GetChatStr(), false);
		this.ATelements[clickItemIndex].TaskMoveUp(default(Vector3), false, null);
		if (this.isEleShowEffect)
		{
			this.ATelements[clickItemIndex].ShowEffect();
		}
		// A setCount of zero never completes the task here, even when nowCount is also zero.
		if (this.nowCount == this.setCount && this.setCount != 0)
		{
			this.CompleteTask(this.ATelements[clickItemIndex].ChatPos.position);
		}
	}

	private void SetTaskInfo(int index)
	{
		this.item[index]++;
	}

	private void SetStr()
	{
		string purpleStr = HCUtils.AddRichColor(this.item[0] + "/" + 1, "8C1111");
		string redStr = HCUtils.AddRichColor(this.item[1] + "/" + 1, "8C1111");
		string orangeStr = HCUtils.AddRichColor(this.item[2] + "/" + 1, "8C1111");
		this.triggerChatStr = string.Concat(new string[]
		{
			"刚刚穿紫色",
			purpleStr,
			"、红色",
			redStr,
			"、橘色",
			orangeStr,
			"大褂的阿姨们，说想买我的布，帮我找找她们吧。"
		});
		this.triggerChatStr = this.StrCutLine(this.triggerChatStr);
	}

	/// <summary>
	/// Adds a newline after every 8 characters that also occur in the plain sentence, so the
	/// counters and any markup from AddRichColor are copied but not counted. Example: the five
	/// characters before the first counter plus "、红色" make 8, so the break falls after 色.
	/// </summary>
	private string StrCutLine(string _headStr)
	{
		string sentenceStr = "刚刚穿紫色、红色、橘色大褂的阿姨们，说想买我的布，帮我找找她们吧。";
		int charCount = 0;
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < _headStr.Length; i++)
		{
			stringBuilder.Append(_headStr[i]);
			if (sentenceStr.Contains(_headStr[i].ToString()))
			{
				charCount++;
			}
			if (charCount != 0 && charCount % 8 == 0 && charCount != _headStr.Length - 1)
			{
				charCount = 0;
				stringBuilder.Append("\n");
			}
		}
		return stringBuilder.ToString();
	}

	private int[] item;
}
