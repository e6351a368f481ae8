/*
 * Runs a three-arrow rotation puzzle. Each arrow sits on one of six path points chosen by its
 * entry in index, and each arrow click steps a fixed set of arrows back one point, wrapping from 0
 * to 5. When all three reach point 0, the colliders are switched off and a box slides away to
 * reveal the finish element. A level already marked complete goes straight to that solved layout.
 */
using UnityEngine;
using DG.Tweening;
using DG.DemiLib;

public class AT_TaskBase_LFHP_FHGZ : AT_TaskBase
{
    [Space(20)]
    public Transform[] jian;
    public Transform[] jianPath_0;
    public Transform[] jianPath_1;
    public Transform[] jianPath_2;
    public Transform[] box;
    public SpriteRenderer spriteRendererMask;

    private ElementContent[] jian_ele = new ElementContent[3];

    /// <summary>
    /// Current point per arrow, kept in 0 to 5.
    /// </summary>
    int[] index = new int[3];

    void Start()
    {
        for (int i = 0;  i < jian.Length;  i++)
        {
            jian_ele[i] = jian[i].GetComponent<ElementContent>();
        }
        InitGame();
        jian_ele[0].AddL_ClickAction(ClickJianZero);
        jian_ele[1].AddL_ClickAction(ClickJianOne);
        jian_ele[2].AddL_ClickAction(ClickJianTwo);
        // Saved completion flag 11 is read once level data has loaded; when set, the arrows are
        // locked at point 0.
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(()=> {
            var achieveInfos = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo();
            if (achieveInfos[11])
            {
                for (int i = 0; i < jian_ele.Length; i++)
                {
                    jian_ele[i].SetBoxState(false);
                }
                jian[0].localPosition = jianPath_0[0].localPosition;
                jian[1].localPosition = jianPath_1[0].localPosition;
                jian[2].localPosition = jianPath_2[0].localPosition;
            }
        });
    }

    void InitGame()
    {
        // Start layout is 0, 3, 5. Counting clicks modulo 6, four on arrow 0, two on arrow 1 and
        // three on arrow 2 solve it: arrow 0 moves 4+2, arrow 1 moves 4+2+3, arrow 2 moves 2+3,
        // each landing on 0.
        int temp_a = 0;
        int temp_b = 3;
        int temp_c = 5;

        index[0] = temp_a;
        index[1] = temp_b;
        index[2] = temp_c;

        jian[0].localPosition = jianPath_0[temp_a].localPosition;
        jian[1].localPosition = jianPath_1[temp_b].localPosition;
        jian[2].localPosition = jianPath_2[temp_c].localPosition;
        HCUtils.Hide(box[1]);
    }

    /// <summary>
    /// Steps arrows 0 and 1; ClickJianOne steps all three and ClickJianTwo steps arrows 1 and 2.
    /// </summary>
    void ClickJianZero()
    {
        if (index[0] > 0)
        {
            index[0] -= 1;
        }
        else
        {
            index[0] = 5;
        }

        if (index[1] > 0)
        {
            index[1] -= 1;
        }
        else
        {
            index[1] = 5;
        }


        jian[0].transform.localPosition = jianPath_0[index[0]].localPosition;
        jian[1].transform.localPosition = jianPath_1[index[1]].localPosition;

        JudgeResult();
    }
    void ClickJianOne()
    {
        if (index[0] > 0)
        {
            index[0] -= 1;
        }
        else
        {
            index[0] = 5;
        }

        if (index[1] > 0)
        {
            index[1] -= 1;
        }
        else
        {
            index[1] = 5;
        }

        if (index[2] > 0)
        {
            index[2] -= 1;
        }
        else
        {
            index[2] = 5;
        }

        jian[0].transform.localPosition = jianPath_0[index[0]].localPosition;
        jian[1].transform.localPosition = jianPath_1[index[1]].localPosition;
        jian[2].transform.localPosition = jianPath_2[index[2]].localPosition;

        JudgeResult();
    }

    void ClickJianTwo()
    {
        if (index[1] > 0)
        {
            index[1] -= 1;
        }
        else
        {
            index[1] = 5;
        }

        if (index[2] > 0)
        {
            index[2] -= 1;
        }
        else
        {
            index[2] = 5;
        }


        jian[1].transform.localPosition = jianPath_1[index[1]].localPosition;
        jian[2].transform.localPosition = jianPath_2[index[2]].localPosition;
        JudgeResult();
    }

    /// <summary>
    /// 判定是否达成条件
    /// </summary>
    void JudgeResult()
    {
        // Indices are never negative, so a zero sum means all three arrows are on point 0.
        if (index[0] + index[1] + index[2] == 0)
        {
            OpenBoxAndShowFinEle();
            // Switching the colliders off stops further clicks from moving arrows off the solution
            // or starting the box animation again.
            for (int i = 0; i < jian_ele.Length; i++)
            {
                jian_ele[i].SetBoxState(false);
            }
        }
    }

    /// <summary>
    /// 移动盒
    /// </summary>
    void OpenBoxAndShowFinEle()
    {
        // Once the box has slid down, it is swapped for box[1] and the mask sprite's sorting order
        // is raised.
        box[0].DOLocalMoveY(-3.4f, 1).SetEase(Ease.Linear).OnComplete(()=> {
            HCUtils.Show(box[1]);
            finishElement.Show();
            HCUtils.Hide(box[0]);
            spriteRendererMask.sortingOrder = 20;
        });
    }
}
