/*
 * Adds nothing to AT_TaskItem; its Start and Update are empty.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TaskItem_LS : AT_TaskItem
{
    void Start()
    {
    }

    void Update()
    {

    }
}
