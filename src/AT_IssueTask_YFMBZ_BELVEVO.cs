/*
 * Runs a find-items task whose chat text shows two tallies. Clicking the trigger first asks
 * CollectBox to accept the task; if it does, the task starts, the chat shows the tallies and
 * InitATItem arms the elements. Each found element raises a tally, rebuilds and flashes the text,
 * and completes the task once the base counters nowCount and setCount match. showObj is hidden
 * when the task is initialised and shown only after the base CompleteTask has run.
 */
using System;
using UnityEngine;

public class AT_IssueTask_YFMBZ_BELVEVO : AT_IssueTask
{
	public override void InitTask()
	{
		base.InitTask();
		HCUtils.Hide(this.showObj);
	}

	protected override void ClickTriggerEle()
	{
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
		// Completion depends on the base counters nowCount and setCount, not on zulian or
		// chuntong.
		if (this.nowCount == this.setCount && this.setCount != 0)
		{
			this.CompleteTask(this.ATelements[clickItemIndex].ChatPos.position);
		}
	}

	public override void CompleteTask(Vector3 completePos)
	{
		base.CompleteTask(completePos);
		HCUtils.Show(this.showObj);
	}

	private void SetTaskInfo(int index)
	{
		// Index 0 or 1 adds to zulian and any other index, e.g. 4, adds to chuntong, so five
		// elements fill 2/2 and 3/3.
		if (index < 2)
		{
			this.zulian++;
			return;
		}
		this.chuntong++;
	}

	private void SetStr()
	{
		string zulianText = HCUtils.AddRichColor(this.zulian + "/" + 2, "8C1111");
		string chuntongText = HCUtils.AddRichColor(this.chuntong + "/" + 3, "8C1111");
		this.triggerChatStr = "造纸工具还差竹帘" + zulianText + "，舂桶" + chuntongText + "。";
		this.triggerChatStr = this.StrCutLine(this.triggerChatStr);
	}

	/// <summary>
	/// Adds a newline after every 8 characters shared with the plain sentence; the tallies and any
	/// AddRichColor markup are copied but not counted. Example: "造纸工具还差竹帘" is exactly 8 counted
	/// characters, so a newline follows 帘, before zulian's text.
	/// </summary>
	private string StrCutLine(string _headStr)
	{
		string sentenceStr = "造纸工具还差竹帘，舂桶。";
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

	public GameObject showObj;

	private int zulian;

	private int chuntong;
}
