/*
 * Calls Show on the content's children one at a time, playing a message sound for each and
 * scheduling the next through HCUtils.TimeTween after 0.5 seconds, until the last child.
 */
using DG.Tweening;
using UnityEngine;

public class NewGuidePhoneMessage : MonoBehaviour
{
    public Transform content;

    public void StartPlayAnim()
    {
        ShowItem(0);
    }

    private void ShowItem(int idx)
    {
        if (idx >= content.childCount)
        {
            return;
        }
        
        Singleton<AudioSourceManager>.Instance.PlayEffectMusic(Singleton<AudioSourceManager>.Instance.factory.GetSingleResources("Audio_MessageTips"), 1f);
        
        content.GetChild(idx).Show();
        HCUtils.TimeTween(0.5f, null, () =>
        {
            ShowItem(idx+1);
        });
    }

}
