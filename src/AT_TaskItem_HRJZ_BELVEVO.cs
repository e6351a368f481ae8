/*
 * Shows an element's click chat in the colour set by ChangeClickChatColor, ignoring clicks while a
 * chat is showing or when chatStr is empty.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TaskItem_HRJZ_BELVEVO : AT_TaskItem
{
	protected override void OnClickChat()
	{
		if (this.isShowingChat)
		{
			return;
		}
		if (string.IsNullOrEmpty(this.chatStr))
		{
			return;
		}
		this.isShowingChat = true;
		if (this.isChatFollowTarget)
		{
			// When isChatFollowTarget is set, ChatPos is passed along as the target; otherwise
			// null goes in its place.
			MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(this.chatStr, this.ChatPos.position, this.isTopElement, delegate()
			{
				this.isShowingChat = false;
			}, this.ChatPos, this.strLimit, this.colorIndex, ChatOffset.mid);
			return;
		}
		MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(this.chatStr, this.ChatPos.position, this.isTopElement, delegate()
		{
			this.isShowingChat = false;
		}, null, this.strLimit, this.colorIndex, ChatOffset.mid);
	}

	public void ChangeClickChatColor(int index = 0)
	{
		this.colorIndex = index;
	}

	/// <summary>
	/// Stays 0 until ChangeClickChatColor is called.
	/// </summary>
	private int colorIndex;
}
