/*
 * On click, hands HCUtils.TimeTween the time and two callbacks: one hides the chat element's box
 * and plays playName, the other shows it and plays stopName.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public class ClickPlayAnim : MonoBehaviour
{
    public UnityArmatureComponent anim;
    public ChatElement element;
    public float time;
    public string playName;
    public string stopName;
    
    public void Z_Click()
    {
        HCUtils.TimeTween(time, () =>
        {
            element.ElementContent.SetBoxState(false);
            // In DragonBones, a playTimes of -1 uses the animation's own configured loop count.
            anim.animation.Play(playName, -1);
        }, () =>
        {
            element.ElementContent.SetBoxState(true);
            anim.animation.Play(stopName, -1);
        });
    }
}
