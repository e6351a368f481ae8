/*
 * Shuffles the props list on start and puts each prop at the poss1 entry with the same index. It
 * then gives every element content a click action that stops its sprite UV animation, hides it,
 * and tweens the prop now at that index to poss2 while scaling it to 1 over half a second.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AT_Game_NMG : MonoBehaviour
{
    public List<ElementContent> elementCotents;

    public List<Transform> props;

    public List<Vector3> poss1;

    public List<Vector3> poss2;

    private void Start()
    {
        RandomArrayOrder(props);
        for (int i = 0; i < props.Count; i++)
        {
            props[i].localPosition = poss1[i];
        }
        for (int i = 0; i < elementCotents.Count; i++)
        {
            // The copy gives each delegate its own index, because the for variable is shared
            // across iterations.
            int idx = i;
            elementCotents[i].AddL_ClickAction(delegate {
                elementCotents[idx].GetComponent<HCUvPlay_Sprite>().StopUv();
                HCUtils.Hide(elementCotents[idx].transform);
                props[idx].DOLocalMove(poss2[idx], 0.5f);
                props[idx].DOScale(1f, 0.5f);
            });
        }
    }

    /// <summary>
    /// Fisher-Yates shuffle in place: each position from the end swaps with a random index at or
    /// below it.
    /// </summary>
    private void RandomArrayOrder<T>(List<T> a)
    {
        System.Random rand = new System.Random();
        for (int i = a.Count - 1; i > 0; i--)
        {
            int randomIndex = rand.Next(i + 1);
            T temp = a[i];
            a[i] = a[randomIndex];
            a[randomIndex] = temp;
        }
    }
}
