using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到按钮：文字和点击事件随签到状态切换，完成后显示完成样式
/// </summary>
public class SignInBtn : MonoBehaviour
{
    public Button btn;
    public Text txt_Btn;
    public GameObject obj_Normal;
    public GameObject obj_Finish;

    public void SetBtnState(Action onClick, string btnName)
    {
        txt_Btn.text = btnName;
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => onClick?.Invoke());
        HCUtils.Show(obj_Normal);
        HCUtils.Hide(obj_Finish);
    }

    public void ShowFinishBtn()
    {
        HCUtils.Hide(obj_Normal);
        HCUtils.Show(obj_Finish);
    }
}
