/*
 * Opens the door on the first element click: element 0's sprite becomes openDoor and its click is
 * replaced with opening game panel 4.
 */
using System;
using UnityEngine;

public class AT_TaskBase_LWY_BELVEVO : AT_TaskBase
{
	protected override void InitATItem()
	{
		int i = 0;
		while (i < this.ATelements.Count)
		{
			this.ATelements[i].ElementContent.SetBoxState(true);
			this.ATelements[i].ElementContent.AddL_ClickAction(delegate()
			{
				// All handlers share the loop variable i, and ClickAchieveItem does not read its
				// argument, so every click takes the same path.
				this.ClickAchieveItem(i);
			});
			i++;
		}
	}

	protected override void ClickAchieveItem(int clickItemIndex)
	{
		Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
		// count makes this a one-time switch; after it, clicks only play the sound.
		if (this.count == 0)
		{
			this.count++;
			this.door = this.ATelements[0].ElementContent.SprteR;
			this.door.sprite = this.openDoor;
			this.ATelements[0].ElementContent.RmL_AllAction();
			this.ATelements[0].ElementContent.AddL_ClickAction(delegate()
			{
				MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(4);
			});
		}
	}

	private SpriteRenderer door;

	public Sprite openDoor;

	private int count;
}
