using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挑战失败/成功弹窗的公用部分：显示对应纪念品，关闭后回调
/// </summary>
public class ChallangeTC_YJTc : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public Image img_Sou;

    private Action closeAc;

    private void Awake()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }

    /// <summary>
    /// 记下关闭回调，achievementID >= 0 时换上其纪念品图，打开弹窗
    /// </summary>
    protected void ShowWindow(Action _closeAc, int achievementID)
    {
        closeAc = _closeAc;
        // Negative IDs keep whatever sprite was shown last.
        if (achievementID >= 0)
            img_Sou.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(achievementID);
        HCUtils.Show(zhezhao);
        HCUtils.Show(main);
    }

    public void Z_BtnClick_CloseWindow()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        // The callback is taken and cleared before invoking, so a second close click does nothing
        // and the callback may safely reopen the window.
        Action ac = closeAc;
        closeAc = null;
        ac?.Invoke();
    }
}
