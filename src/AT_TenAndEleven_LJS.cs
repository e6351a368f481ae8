/*
 * Shows exactly one of two objects at random when the object wakes.
 */
using System;
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using UnityEngine.UI;

public class AT_TenAndEleven_LJS : MonoBehaviour
{
    public GameObject[] tenAndeleven;
    private void Awake()
    {
        HCUtils.Hide(tenAndeleven[0]);
        HCUtils.Hide(tenAndeleven[1]);

        // The integer Range(0, 2) returns 0 or 1, so each object has even odds.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            HCUtils.Show(tenAndeleven[0]);
        }
        else
        {
            HCUtils.Show(tenAndeleven[1]);
        }
    }

    void Update()
    {

    }
}
