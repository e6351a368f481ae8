using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_CBFX_EMS : AT_IssueTask
{
	public SpriteRenderer[] normals;
	public GameObject[] putuans;
	public GameObject anims;

	private int idx;

	private void Start()
	{
		// The saved completion flags are read once the level's data is loaded: read here in Start
		// they were still the default list (all false), so a finished task was set up as unfinished.
		MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(OnLevelDataLoaded);
	}

	private void OnLevelDataLoaded()
	{
		// Entry 0 of the completion info marks this task already done, so the finished look is
		// restored on load.
		if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[0])
			CompleteState();
	}

	protected override void ClickAchieveItem(int clickItemIndex)
	{
		base.ClickAchieveItem(clickItemIndex);
		// Reveals one cushion per collected item in click order; more clicks than putuans would go
		// past the array.
		putuans[idx].SetActive(true);
		idx++;
	}

	public override void TaskGot()
	{
		base.TaskGot();
		CompleteState();
	}

	/// <summary>
	/// Finished look: all normal sprites off, every cushion and the animation on.
	/// </summary>
	void CompleteState()
	{
		for (int i = 0; i < normals.Length; i++)
		{
			normals[i].enabled = false;
		}
		for (int i = 0; i < putuans.Length; i++)
		{
			putuans[i].SetActive(true);
		}
		anims.SetActive(true);
	}
}
