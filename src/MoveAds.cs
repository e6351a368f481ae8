/*
 * Cycles the ads sprites on a repeating countdown. Each time timer_CD runs out, Update shows every
 * ads and twoBamboo object again, hides the one before showIndex, and fades the showIndex sprite
 * out over dofadeTimer. When the fade ends, the callback moves that sprite back, restores its
 * colour, advances showIndex through 0→1→2→0 and lifts the next sprite to the front. The code
 * indexes ads at 0 to 2 and twoBamboo only below 2.
 */
using UnityEngine;
using DG.Tweening;

public class MoveAds : MonoBehaviour
{
    public SpriteRenderer[] ads;

    public float timer_CD;
    public float dofadeTimer;
    /// <summary>
    /// Holds the inspector value of timer_CD, read in Start, because Update counts timer_CD itself
    /// down and refills it from here.
    /// </summary>
    float timer_CDValue;
    public SpriteRenderer[] twoBamboo;
    int showIndex = 0;
    int hideIndex;

    private void Start()
    {
        timer_CDValue = timer_CD;
    }

    private void Update()
    {
        if (timer_CD > 0)
        {
            timer_CD -= Time.deltaTime;
        }
        else
        {
            timer_CD = timer_CDValue;
            //Active
            for (int i = 0; i < ads.Length; i++)
            {
                HCUtils.Show(ads[i].gameObject);
            }
            for(int i = 0; i < twoBamboo.Length; i++)
            {
                HCUtils.Show(twoBamboo[i].gameObject);
            }
            if (showIndex == 0)
            {
                // hideIndex is the index before showIndex, wrapping round: showIndex 0 hides 2, 1
                // hides 0 and 2 hides 1.
                hideIndex = 2;
            }
            else if (showIndex == 1)
            {
                hideIndex = 0;
            }
            else if (showIndex == 2)
            {
                hideIndex = 1;
            }
            //DeActive
            HCUtils.Hide(ads[hideIndex].gameObject);
            if (hideIndex < 2)
            {
                HCUtils.Hide(twoBamboo[hideIndex].gameObject);
            }

            //ShowAni
            if (showIndex < 2)
            {
                twoBamboo[showIndex].DOFade(0, dofadeTimer);
            }
            // The callback reads the field showIndex when the fade ends. The current sprite must
            // therefore be reset before the increment below.
            ads[showIndex].DOFade(0, dofadeTimer).OnComplete(() =>
            {
                //Z轴变化
                ads[showIndex].transform.SetLocalPositionZ(0);
                ads[showIndex].sortingOrder = 13;
                if (showIndex < 2)
                {
                    twoBamboo[showIndex].sortingOrder = 14;
                }
                //Renew Color
                ads[showIndex].color = Color.white;
                if (showIndex < 2)
                {
                    twoBamboo[showIndex].color = Color.white;
                }

                //Next index
                if (showIndex < 2)
                {
                    showIndex++;
                }
                else
                {
                    showIndex = 0;
                }

                //Change SortingOrder
                ads[showIndex].sortingOrder = 15;
                if (showIndex < 2)
                {
                    twoBamboo[showIndex].sortingOrder = 16;
                }
                //Z轴变化 （最上层级）
                ads[showIndex].transform.SetLocalPositionZ(-5);


            });
        }
        
    }
}
