/*
 * Day marker: InitDayIcon writes the same text into every label, hides the effect, and when locked
 * collapses the highlight to zero scale; either state setter grows the highlight back to full size
 * over 0.25 s.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class DayIconItem : MonoBehaviour
{
    public Text[] txt_Shows;
    public GameObject obj_Liang;
    public GameObject obj_Effect;
    Sequence seq;

    public void InitDayIcon(string txt, bool isLock)
    {
        for (int i = 0; i < txt_Shows.Length; i++)
        {
            txt_Shows[i].text = txt;
        }
        if (isLock)
        {
            obj_Liang.transform.localScale = Vector3.zero;
        }
        HCUtils.Hide(obj_Effect);
    }

    public void SetCanGetState()
    {
        obj_Liang.transform.DOScale(Vector3.one, 0.25f).OnComplete(() =>
        {
        });
    }
    public void SetNormalState()
    {
        obj_Liang.transform.DOScale(Vector3.one, 0.25f);
    }
}
