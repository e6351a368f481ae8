/*
 * Retry-or-give-up popup. OpenWindow stores two callbacks and shows the mask and panel, and each
 * button closes the popup and then runs its own callback once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 再来一次弹窗：再试一次 或 放弃
/// </summary>
public class GameAgainTC_YJTc : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public Text txt_Info;
    public Image img_Sou;

    private Action againAc;
    private Action giveUpAc;

    private void Awake()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }

    public void OpenWindow(Action _againAc, Action _giveUpAc, string info, int achievementID = -1)
    {
        againAc = _againAc;
        giveUpAc = _giveUpAc;
        txt_Info.text = info;
        // A negative ID keeps whatever sprite img_Sou already shows.
        if (achievementID >= 0)
            img_Sou.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(achievementID);
        HCUtils.Show(zhezhao);
        HCUtils.Show(main);
    }

    public void Z_BtnClick_Again()
    {
        // The callback is copied before CloseWindow clears both fields and is run after closing,
        // so it may reopen this popup without it being hidden again.
        Action ac = againAc;
        CloseWindow();
        ac?.Invoke();
    }

    public void Z_BtnClick_GiveUp()
    {
        Action ac = giveUpAc;
        CloseWindow();
        ac?.Invoke();
    }

    private void CloseWindow()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        againAc = null;
        giveUpAc = null;
    }
}
