/*
 * Stops a DragonBones armature at Start. PlayContoller passes time to HCUtils.TimeTween with two
 * callbacks: one plays the armature and turns the element's box state off, the other stops it and
 * turns the box state on.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;

public class PlayDragonBones : MonoBehaviour
{
    public UnityArmatureComponent obj;
    private ElementContent element;
    public float time;
    private void Start()
    {
        element = GetComponent<ElementContent>();
        obj.animation.Stop(null);
    }
    public void PlayContoller()
    {
        HCUtils.TimeTween(time, () =>
        {
            element.SetBoxState(false);
            obj.animation.Play(null, -1);
        }, () =>
        {
            element.SetBoxState(true);
            obj.animation.Stop(null);
        });
    }
}
