/*
 * Moves a cloud to local x = 10 over 35 seconds after a random delay. Clicking the cloud grants
 * the task unless achievement 14 is already complete, and then hides it.
 */
using System;
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using UnityEngine.UI;

public class AT_TaskBase_QCXY_LJS : AT_TaskBase
{
    [Space(20)]
    public Transform caiyun;
    public ElementContent elementContent;
    void Start()
    {
        // The integer Range excludes its maximum, so the delay is 30 to 59 seconds.
        int delay = UnityEngine.Random.Range(30, 60);
        caiyun.DOLocalMoveX(10f, 35f).SetDelay(delay);
        elementContent.AddL_ClickAction(() => 
        {
            if (!MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[14])
            {
                TaskGot();
                HCUtils.Hide(caiyun);
            }
        });
    }

    
    void Update()
    {
        
    }
}
