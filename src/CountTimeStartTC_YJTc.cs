using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小游戏开始前的 3、2、1、GO 倒计时，结束后回调
/// </summary>
public class CountTimeStartTC_YJTc : MonoBehaviour
{
    public GameObject main;
    public Text txt_Count;

    private void Awake()
    {
        HCUtils.Hide(main);
    }

    public void OpenWindow(float delay, Action endAc)
    {
        // The delay passes before anything is shown.
        HCUtils.TimeTween(delay, null, () =>
        {
            HCUtils.Show(main);
            Singleton<AudioSourceManager>.Instance.PlayAudioCountDown();
            string[] counts = { "3", "2", "1", "GO" };
            for (int i = 0; i < counts.Length; i++)
            {
                string str = counts[i];
                // Each label appears i seconds in: "3" at 0 s, "2" at 1 s, "1" at 2 s, "GO" at 3
                // s. str is copied per iteration so each closure keeps its own label.
                HCUtils.TimeTween(i, null, () => { txt_Count.text = str; });
            }
            // The window closes at 3.5 s, half a second after "GO".
            HCUtils.TimeTween(counts.Length - 0.5f, null, () =>
            {
                HCUtils.Hide(main);
                endAc?.Invoke();
            });
        });
    }
}
