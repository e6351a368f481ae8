/*
 * Runs a six-round serving game in which, each round, one of four elements shows a chat asking for
 * one of two order types, and the player must click that element only for the first type. A
 * shuffled array fixes each round's type, idx counts rounds, and the chat-finished callback either
 * fails the task, completes it after the last round or starts the next round.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_CZTH_EMS : AT_IssueTask
{
	/// <summary>
	/// Holds three rounds of each type; the shuffle changes only their order, so the mix is always
	/// three and three.
	/// </summary>
	private int[] randomArray = { 0, 0, 0, 1, 1, 1 };
	private string[] strs = { "<color=#56B522>倒茶</color>", "<color=#B52D22>上菜</color>" };
	public Transform aniObj;
	public Transform[] glasses;
	private bool isClick;
	private int idx;
	private int randomIdx;
	private bool isGameover;
	private NormalChatModel model;
	private bool isClick2;
	private Vector2 initPos;

	protected override void InitATItem()
	{
		base.InitATItem();
		RandomArrayOrder(randomArray);
		if (isClick)
			return;
		StartGame();
		isClick = true;
		initPos = aniObj.position;
	}

	void StartGame()
	{
		if (isGameover)
			return;
		// Rounds 0 to 5 map onto four elements, so rounds 4 and 5 reuse elements 0 and 1.
		AT_TaskItem_EMS tmp = ((AT_TaskItem_EMS)ATelements[idx % 4]);
		randomIdx = randomArray[idx];
		isClick2 = false;
		model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
		model.chatStrDuringTime = 3;
		model.SetCutTextState(false);
		model.ShowChat(tmp.ChatPos.position, strs[randomIdx], (NormalChatModel model) => {
			if (isGameover)
				return;
			if (randomIdx == 0 && !isClick2)
			{
				CloseTask();
				TaskManualFail();
				ResetChat();
			}
			else
			{
				if (idx == 5)
				{
					CompleteTask(Vector3.zero);
					isGameover = true;
					ResetChat();
				}
				else
				{
					idx++;
					StartGame();
					// Here model is the lambda parameter, the chat that just ended, so it goes
					// back to the pool only after the next round's chat has been taken.
					model.SetCutTextState(true);
					model.InPool(0);
				}
			}
		});
	}

	protected override void ClickAchieveItem(int clickItemIndex)
	{
		if (isGameover)
			return;
		// A click is correct only in a type-0 round and only on the current element; any other
		// click, including every click in a type-1 round, fails the task.
		if (randomIdx == 0 && idx % 4 == clickItemIndex)
		{
			if (isClick2)
				return;
			Vector2 tmp = glasses[clickItemIndex].localPosition;
			aniObj.DOLocalMove(tmp, 0.5f).OnComplete(() =>
			{
				aniObj.GetChild(0).gameObject.SetActive(false);
				aniObj.GetChild(1).gameObject.SetActive(true);
				HCUtils.TimeTween(1, null, () => {
					model.EndChat();
					aniObj.GetChild(0).gameObject.SetActive(true);
					aniObj.GetChild(1).gameObject.SetActive(false);
					aniObj.DOLocalMove(initPos, 0.5f);
				});
			});
			isClick2 = true;
		}
		else
		{
			CloseTask();
			TaskManualFail();
			isGameover = true;
		}
	}

	void ResetChat()
	{
		for (int i = 0; i < ATelements.Count; i++)
		{
			ATelements[i].Init_Chat(false, "");
		}
	}

	void RandomArrayOrder<T>(T[] arr)
	{
		System.Random rad = new System.Random();
		for (int i = arr.Length - 1; i > 0; i--)
		{
			int j = rad.Next(i + 1);
			T tmp = arr[i];
			arr[i] = arr[j];
			arr[j] = tmp;
		}
	}
}
