/*
 * Shows a warning panel and rebinds both buttons on each Init. Continue hides the panel and then
 * runs continueAction; back plays the button sound and only hides the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 进入关卡前仓库空间不足的提示：继续则照常进入，返回则关闭
/// </summary>
public class LevelChoose_WarehourseNoSpace : MonoBehaviour
{
    public GameObject main;
    public Button btn_Continue;
    public Button btn_Back;

    public void Init(Action continueAction)
    {
        HCUtils.Show(main);
        // Clearing listeners first stops an earlier continueAction from running alongside the new
        // one.
        btn_Continue.onClick.RemoveAllListeners();
        btn_Continue.onClick.AddListener(() =>
        {
            HCUtils.Hide(main);
            continueAction?.Invoke();
        });
        btn_Back.onClick.RemoveAllListeners();
        btn_Back.onClick.AddListener(() =>
        {
            Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
            HCUtils.Hide(main);
        });
    }
}
