/*
 * Declares an issue task that adds nothing to the AT_IssueTask behavior it inherits.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_LTGD_NMG : AT_IssueTask
{
    
}
