/*
 * Runs a nine-tile sliding puzzle. On level setup, each tile's starting local position is saved as
 * its home in ninePos, and InitGame scatters the tiles over those homes. Clicks swap tiles in
 * pairs, and the puzzle is solved once every tile is back home. If achievement 10 is already
 * complete, the solved picture is shown instead and tiles cannot be clicked.
 */
using System;
using QFramework;
using UnityEngine;
using HighlightingSystem;
using DG.Tweening;
using UnityEngine.UI;

public class AT_TaskBase_FC_LJS : AT_TaskBase
{
    [Space(20)]
    public Transform[] nineTran;
    public GameObject di_qiangdong;

    /// <summary>
    /// Home positions are only recorded when the puzzle is unsolved, and the code relies on
    /// nineTran having at least nine entries.
    /// </summary>
    private Vector3[] ninePos = new Vector3[9];
    private ElementContent[] elementContent = new ElementContent[9];
    private bool alreadyOneOnChecked = false;
    private int alreadyOnCheckedIndex = 0;
    void Start()
    {
        
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[10])
            {
                HCUtils.Show(di_qiangdong);
                for (int i = 0; i < elementContent.Length; i++)
                {
                    elementContent[i] = nineTran[i].GetComponent<ElementContent>();
                    elementContent[i].SetBoxState(false);
                }
            }
            else
            {
                for (int i = 0; i < ninePos.Length; i++)
                {
                    ninePos[i] = nineTran[i].localPosition;
                }
                for (int i = 0; i < elementContent.Length; i++)
                {
                    elementContent[i] = nineTran[i].GetComponent<ElementContent>();
                }
                InitGame();
            }
        });

        
    }

    void InitGame()
    {
        // Each position i is swapped with a random index over the whole array, so rridx remains a
        // permutation of 0 to 8.
        int[] rridx = { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        //index是一个存储乱序结果的临时变量   
        int index;

        for (int i = 0; i < rridx.Length; i++)
        {
            //随机一个位置，注意Unity中的随机函数是半开半闭的，也就是包含下限（即0），不包含上线（即rridx.Length）
            int ridx = UnityEngine.Random.Range(0,rridx.Length);
            //交换乱序位置   
            index = rridx[ridx];
            rridx[ridx] = rridx[i];
            rridx[i] = index;
        }

        for (int i = 0; i < nineTran.Length; i++)
        {
            // Tile i is placed at the home of tile rridx[i]. Because rridx is a permutation, every
            // home slot gets exactly one tile.
            nineTran[i].localPosition = ninePos[rridx[i]];
        }

        for (int i = 0; i < elementContent.Length; i++)
        {
            elementContent[i].SetBoxState(true);
        }
    }
    
    /// <summary>
    /// The first click selects a tile and enlarges it. The second click swaps the positions of the
    /// selected tile and the clicked one and shrinks the first. For example, clicking tile 2 and
    /// then tile 5 exchanges their local positions.
    /// </summary>
    public void Z_ClickZi(int index) 
    {
        if (!alreadyOneOnChecked)
        {
            alreadyOneOnChecked = true;
            nineTran[index].localScale = Vector2.one * 1.3f;
            alreadyOnCheckedIndex = index;
        }
        else 
        {
            alreadyOneOnChecked = false;
            nineTran[alreadyOnCheckedIndex].localScale = Vector2.one * 0.9f;
            Vector3 cachePos = nineTran[alreadyOnCheckedIndex].localPosition;
            nineTran[alreadyOnCheckedIndex].localPosition = nineTran[index].localPosition;
            nineTran[index].localPosition = cachePos;
        }
        // Every click re-checks the whole board. Unity's Vector3 equality uses a small tolerance,
        // and positions are copied exactly anyway.
        int inPlaceCount = 0;
        for (int i = 0; i < nineTran.Length; i++)
        {
            if (nineTran[i].localPosition == ninePos[i])
            {
                inPlaceCount++;
            }
        }

        // When all nine tiles are home, the boxes are disabled and the solved picture is shown
        // along with finishElement.
        if (inPlaceCount==9)
        {
            for (int i = 0; i < elementContent.Length; i++)
            {
                elementContent[i].SetBoxState(false);
            }
            HCUtils.Show(di_qiangdong);
            finishElement.Show();
        }
    }
}
