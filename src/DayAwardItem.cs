/*
 * One day's reward slot in a sign-in grid: InitState sets the icon, labels and callback and styles
 * the slot by AwardState, BtnClick claims it only from UnGet, and SetCanGetState makes it
 * claimable later. Claiming passes the slot index to the callback and then restyles the slot as
 * Got, dimmed with a check mark.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class DayAwardItem : MonoBehaviour
{
    private AwardState awardState;
    public int index = -1;

    public Text[] txt_Days;
    public Image img_Icon;
    public CanvasGroup groupCanvans;
    public Text txt_Type;
    public Text txt_Count;
    public GameObject obj_guang;
    public GameObject obj_Gou;
    public GameObject[] obj_Title;
    public GameObject obj_RedPoint;
    public Button btn_Click;
    System.Action<int> getCallBack;

    /// <summary>
    /// 初始化信息
    /// </summary>
    /// <param name="state"></param>
    /// <param name="_index"></param>
    /// <param name="_days"></param>
    /// <param name="sprite_Icon"></param>
    /// <param name="iconType"></param>
    /// <param name="iconCount"></param>
    /// <param name="_getCallBack"></param>
    public void InitState(AwardState state, int _index, string _days, Sprite sprite_Icon, string iconType, string iconCount, Action<int> _getCallBack = null)
    {
        // Each InitState call adds one more BtnClick listener to the button.
        btn_Click.onClick.AddListener(BtnClick);
        index = _index;
        this.awardState = state;
        img_Icon.sprite = sprite_Icon;
        txt_Type.text = iconType;
        txt_Count.text = iconCount;
        getCallBack = _getCallBack;

        HCUtils.Hide(obj_RedPoint);
        HCUtils.Hide(obj_guang);
        HCUtils.Hide(obj_Gou);

        for (int i = 0; i < txt_Days.Length; i++)
        {
            txt_Days[i].text = _days;
        }

        // None is only logged; the slot keeps the shared setup above with no state styling.
        if (awardState == AwardState.None)
        {
            Debug.LogError("未初始化请检查！");
        }
        else if (awardState == AwardState.UnFinish)
        {
            groupCanvans.alpha = 1;
        }
        else if (awardState == AwardState.Got)
        {
            groupCanvans.alpha = 0.2f;
            HCUtils.Show(obj_Gou);
        }
        else if (awardState == AwardState.UnGet)
        {
            groupCanvans.alpha = 1;
            HCUtils.Show(obj_guang);
            HCUtils.Show(obj_RedPoint);
        }
    }

    public void BtnClick()
    {
        if (awardState == AwardState.UnGet)
        {
            // The callback runs before the state becomes Got; after that, further clicks only
            // reach the Got branch and log.
            getCallBack?.Invoke(index);
            awardState = AwardState.Got;
            groupCanvans.alpha = 0.2f;
            HCUtils.Show(obj_Gou);
            HCUtils.Hide(obj_guang);
            HCUtils.Hide(obj_RedPoint);
        }
        else if (awardState == AwardState.UnFinish)
        {
            Debug.Log("完成了再来吧!");
        }
        else if (awardState == AwardState.Got)
        {
            Debug.Log("不要贪心哦!");
        }
    }

    public void SetCanGetState()
    {
        // Promotes from any state, including Got, and clears the check mark so the slot looks
        // claimable again.
        awardState = AwardState.UnGet;
        groupCanvans.alpha = 1;
        HCUtils.Show(obj_guang);
        HCUtils.Show(obj_RedPoint);
        HCUtils.Hide(obj_Gou);
    }
}
