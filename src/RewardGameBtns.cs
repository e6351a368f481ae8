/*
 * Keeps exactly one of the two bottom buttons visible: isShow true shows btn_GetLiang, and false
 * shows btn_GetAn.
 */
using UnityEngine;
using UnityEngine.UI;

//游戏底部按钮的管理类
public class RewardGameBtns : MonoBehaviour
{
    public Button btn_GetLiang;
    public Button btn_GetAn;

    public void InitBtns(bool isShow)
    {
        ChangeBtnState(isShow);
        btn_GetLiang.onClick.AddListener(ClickLiangBack);
        btn_GetAn.onClick.AddListener(ClickAnBack);
    }

    public void ChangeBtnState(bool isShow)
    {
        // Both buttons are hidden first, so any call ends with only the chosen one visible.
        HCUtils.Hide(btn_GetLiang.gameObject);
        HCUtils.Hide(btn_GetAn.gameObject);
        if (isShow)
        {
            HCUtils.Show(btn_GetLiang.gameObject);
        }
        else
        {
            HCUtils.Show(btn_GetAn.gameObject);
        }
    }


    void ClickLiangBack()
    {
        //隐藏底部按钮
        ChangeBtnState(false);
        // Clicking the lit button switches the display back to the dark one.
        Debug.Log("打开领取弹窗！");
    }
    void ClickAnBack()
    {
        //暂未完成
        MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(TipsInfo.gameNotFinish, true);
    }
}
