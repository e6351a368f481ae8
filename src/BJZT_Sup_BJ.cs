/*
 * Keeps a list of finished rows and columns and a copy taken at Start, so Init can put the list
 * back after a failed task.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

//智拓-Supplement
public class BJZT_Sup_BJ : MonoBehaviour
{
    //玩家已经完成的行和列
    public List<int> hadLines = new List<int>();

    /// <summary>
    /// A snapshot of hadLines as set in the Inspector, filled once in Start.
    /// </summary>
    private List<int> hadLinesValue = new List<int>();

    private void Start()
    {
        //复制完成的行和列
        for (int i = 0; i < hadLines.Count; i++)
            hadLinesValue.Add(hadLines[i]);
    }

    //失败任务重新刷新
    public void Init()
    {
        // The restore runs only when the counts differ. A list of the same length but different
        // contents is left unchanged.
        if (hadLines.Count != hadLinesValue.Count)
        {
            hadLines.Clear();
            for (int i = 0; i < hadLinesValue.Count; i++)
                hadLines.Add(hadLinesValue[i]);
        }
    }
}
