/*
 * Runs a collect-four-items task whose chat shows a live count for each item; when it is done, it
 * shows the huaganqiao object, which is also restored from saved data after the level loads. A
 * trigger click either registers the task with CollectBox and opens the chat, or shows the
 * existing chat again. Each item click updates the counters, refreshes the chat text and completes
 * the task once nowCount reaches setCount.
 */
using UnityEngine;
using DG.Tweening;
using System.Text;
using System.Text.RegularExpressions;

public class AT_IssueTask_HGQ_EMS : AT_IssueTask
{
	public GameObject huaganqiao;
	private int bamboo;
	private int cloth;
	private int rope;
	private int pillow;

	private void Start()
	{
		// The saved completion flags are read once the level's data is loaded: read here in Start
		// they were still the default list (all false), so a finished task was set up as unfinished.
		MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
	}

	private void OnLevelDataLoaded()
	{
		if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[1])
			huaganqiao.SetActive(true);
	}

	protected override void ClickTriggerEle()
	{
		// isChatAni blocks further clicks until the chat's finish callback clears it.
		if (isChatAni)
			return;
		isChatAni = true;
		if (!isTaskTrigger)
		{
			if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
			{
				TriggerTask();
				triggerEle.TriggerGame();
				SetStr();
				chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
				chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => {
					isChatAni = false;
				}, false, chatOffset);
				InitATItem();
			}
			else
			{
				FailToCLick();
			}
		}
		else
		{
			chatModel.ReShowChat(triggerEle.ChatPos.position, () => {
				isChatAni = false;
			});
		}
	}

	protected override void ClickAchieveItem(int clickItemIndex)
	{
		Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
		ATelements[clickItemIndex].ElementContent.SetBoxState(false);
		AddTaskInfo();
		MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));

		SetTaskInfo(clickItemIndex);
		SetStr();
		chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);

		ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
		if (isEleShowEffect)
		{
			ATelements[clickItemIndex].ShowEffect();
		}

		// The setCount != 0 check keeps a task with no target count from completing on 0 == 0.
		if (nowCount == setCount&&setCount!=0)
			CompleteTask(ATelements[clickItemIndex].ChatPos.position);
	}

	public override void TaskGot()
	{
		base.TaskGot();
		huaganqiao.SetActive(true);
	}

	void SetTaskInfo(int index)
	{
		// Item indices map 0 to bamboo, 1 to rope, 2 to pillow and 3 to cloth; any other index
		// changes nothing.
		switch (index)
		{
			case 0:
				bamboo++;
				break;
			case 1:
				rope++;
				break;
			case 2:
				pillow++;
				break;
			case 3:
				cloth++;
				break;
			default:
				break;
		}
	}

	void SetStr()
	{
		// Each counter is shown against a fixed target of 1, for example "0/1" before its item is
		// found and "1/1" after.
		string _bamboo = HCUtils.AddRichColor(bamboo + "/" + 1, "8C1111");
		string _rope = HCUtils.AddRichColor(rope + "/" + 1, "8C1111");
		string _pillow = HCUtils.AddRichColor(pillow + "/" + 1, "8C1111");
		string _cloth = HCUtils.AddRichColor(cloth + "/" + 1, "8C1111");
		triggerChatStr = $"帮我找一下竹竿{_bamboo}、绳子{_rope}、靠枕{_pillow}和布{_cloth}吧，我还需要一个滑竿轿。";
		triggerChatStr = StrCutLine(triggerChatStr);
	}

	private string StrCutLine(string _headStr)
	{
		// The bracketed pattern is a character class: any single character from the set, such as
		// <, =, #, ", /, the digits 8 and 1 or the letters c, o, l and r, is not counted. After
		// every 8 counted characters a newline is appended and the count restarts.
		string RegexStr = "[<color=\"#8C1111/>]";
		int charNUm = 0;
		StringBuilder headStrBuilder = new StringBuilder();
		for (int i = 0; i < _headStr.Length; i++)
		{
			headStrBuilder.Append(_headStr[i]);
			if (!Regex.IsMatch(_headStr[i].ToString(), RegexStr))
			{
				charNUm++;
				if (charNUm != 0 && charNUm % 8 == 0 && charNUm != _headStr.Length - 1)
				{
					charNUm = 0;
					headStrBuilder.Append("\n");
				}
			}
		}
		return headStrBuilder.ToString();
	}
}
