/*
 * Shows a short text tip: it sets the message, hooks CloseWindow to OnWindowOpen so the tip closes
 * itself through that event, then plays the tip sound and opens.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class TipsPopUpsWindow : HallWindowBase
{
    public Text _infoContent;

    public void ShowTipsPopUpsWindow(string _infos)
    {
        _infoContent.text = _infos;
        OnWindowOpen += CloseWindow;
        OpenWindow();
    }
    protected override void OpenWindow()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioTips();
        base.OpenWindow();
    }
}
