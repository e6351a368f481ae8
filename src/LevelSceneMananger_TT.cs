/*
 * Runs a level callback once the level's shared object load handle completes; on any status other
 * than success, the callback is dropped.
 */
using System;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

public class LevelSceneMananger_TT : LevelSceneMananger
{
    public override void AddLevelCommomHandel(Action aa)
    {
        _levlecommonObjHander.Completed += (AsyncOperationHandle<GameObject> handle) =>
        {
            // The status is read from the field, not from the handle passed to the event.
            if (_levlecommonObjHander.Status == AsyncOperationStatus.Succeeded)
            {
                aa?.Invoke();
            }
        };
    }
}
