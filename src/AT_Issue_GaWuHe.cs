/*
 * Runs a word-order puzzle. InitTask records each word's starting localPosition as a slot,
 * shuffles which word sits in which slot and moves the words there. wordIdxs maps slot → word, so
 * the task completes when every slot holds its own word again. The first click highlights a word
 * and the second swaps the two words' slots; clicking the same word twice only clears the
 * highlight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//成就：嘎吾合
public class AT_Issue_GaWuHe : AT_IssueTask
{
    public List<ElementContent> words;//文字
    public List<Sprite> normalSPs;  //正常文字
    public List<Sprite> selectSPs;  //点击文字
    private int seletIdx = -1;//记录点击的序列
    private bool isComplete;//是否完成

    private List<Vector3> poss;//记录写好的文字位置
    private List<int> wordIdxs;//记录随机的文字位置顺序
    public override void InitTask()
    {
        base.InitTask();
        poss = new List<Vector3>();
        wordIdxs = new List<int>();

        for (int i = 0; i < words.Count; i++)
        {
            poss.Add(words[i].transform.localPosition);
            wordIdxs.Add(i);
        }
        ChangeOfPosition(wordIdxs);
        for (int i = 0; i < words.Count; i++)
        {
            // IndexOf finds the slot assigned to word i. With wordIdxs [2,0,1], word 0 moves to
            // slot 1, word 1 to slot 2 and word 2 to slot 0.
            words[i].transform.localPosition = poss[wordIdxs.IndexOf(i)];
        }
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        TriggerGame();
    }
    private void TriggerGame()
    {
        for (int i = 0; i < words.Count; i++)
        {
            int index = i;
            words[i].SetL_ClickAction(() =>
            {
                ClickWordOfIndex(index);
            });
        }
    }
    private void ClickWordOfIndex(int clickIdx)
    {
        if (isComplete) return;
        if (seletIdx == -1)
        {
            seletIdx = clickIdx;
            // The highlight sprite is taken from selectSPs by word index and drawn by the
            // SpriteRenderer on the word's first child.
            words[clickIdx].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = selectSPs[clickIdx];
            return;
        }
        else
        {
            words[seletIdx].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = normalSPs[seletIdx];
            if (clickIdx != seletIdx)
            {
                // a and b are the current slots of the two words. Each word takes the other's slot
                // position, and wordIdxs is updated to match.
                int a = wordIdxs.IndexOf(seletIdx);
                int b = wordIdxs.IndexOf(clickIdx);
                words[clickIdx].transform.localPosition = poss[a];
                words[seletIdx].transform.localPosition = poss[b];
                wordIdxs[a] = clickIdx;
                wordIdxs[b] = seletIdx;

                CheckResult();
            }
        }
        seletIdx = -1;

    }
    //检查文字序列
    private void CheckResult()
    {
        isComplete = true;
        for (int i = 0; i < wordIdxs.Count; i++)
        {
            if (wordIdxs[i] != i)
            {
                isComplete = false;
                break;
            }
        }
        if (isComplete)
        {
            CompleteTask(Vector3.zero);
        }
    }
    //交换位置
    private void ChangeOfPosition(List<int> arrs)
    {
        System.Random random = new System.Random();
        for (int i = arrs.Count - 1; i > 0; i--)
        {
            int randomIndex = random.Next(i + 1);
            int temp = arrs[i];
            arrs[i] = arrs[randomIndex];
            arrs[randomIndex] = temp;
        }

        // After the Fisher–Yates shuffle, any slot still holding its own index is swapped in turn
        // with each slot j where j differs from that slot's current entry and slot j does not hold
        // i, checked against the values at that moment.
        for (int i = 0; i < arrs.Count; i++)
        {
            if (arrs[i] == i)
            {
                for (int j = 0; j < arrs.Count; j++)
                {
                    if (j != arrs[i] && arrs[j] != i)
                    {
                        int temp = arrs[i];
                        arrs[i] = arrs[j];
                        arrs[j] = temp;
                    }
                }
            }
        }
    }
}
