/*
 * Stops the armature's animation on start and plays "newAnimation" once per button click, ignoring
 * clicks while it is still playing.
 */
using DragonBones;
using UnityEngine;

public class DragonBonesController_EMS : MonoBehaviour
{
    public UnityArmatureComponent dragon;
    public ElementContent button;
    private void Start()
    {
        dragon.animation.Stop();
        button.AddL_ClickAction(() =>
        {
            if (dragon.animation.isPlaying)
            {
                return;
            }
            dragon.animation.Play("newAnimation", 1);
        });
    }
}
