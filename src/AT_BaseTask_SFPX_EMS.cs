/*
 * Makes a light and its button appear and disappear at random intervals once the task starts, and
 * completes the task when the button is pressed while it is shown. isComplete starts true, so
 * nothing runs until InitTask clears it; Update counts time down and flips the light each time it
 * reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_BaseTask_SFPX_EMS : AT_TaskBase
{
	private bool isComplete = true;
	public GameObject buddhaLight;
	public ElementContent button;

	void Start()
	{
		button.SetL_ClickAction(() =>
		{
			if (isComplete)
				return;
			Singleton<AudioSourceManager>.Instance.StopLoopMusic();
			TaskGot();
			buddhaLight.SetActive(false);
			button.gameObject.SetActive(false);
			isComplete = true;
		});
		time = Random.Range(20, 60);
	}

	public override void InitTask()
	{
		base.InitTask();
		isComplete = false;
	}

	private float time;
	void ChangeState(bool isShowed)
	{
		if (isShowed)
		{
			Singleton<AudioSourceManager>.Instance.StopLoopMusic();
			time = Random.Range(20, 60);
			buddhaLight.SetActive(false);
			button.gameObject.SetActive(false);
		}
		else
		{
			MonoSingleton<LevelSceneMananger>.Instance.PlayLoopAudio("Foguang_Show_EMS", 1f, true);
			// The shown phase lasts 5 to 29 s and the hidden phase 20 to 59 s, because
			// Random.Range with ints excludes its maximum.
			time = Random.Range(5, 30);
			buddhaLight.SetActive(true);
			button.gameObject.SetActive(true);
		}
	}

	void Update()
	{
		if (isComplete)
			return;
		time -= Time.deltaTime;
		if (time <= 0)
		{
			ChangeState(buddhaLight.activeSelf);
		}
	}

	private void OnDestroy()
	{
		Singleton<AudioSourceManager>.Instance.StopLoopMusic();
	}
}
