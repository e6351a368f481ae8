using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挑战失败弹窗：显示提示和对应纪念品，关闭后回调
/// </summary>
public class ChallangeFailTC_YJTc : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public Text txt_Info;
    public Image img_Sou;

    private Action closeAc;

    private void Awake()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }

    public void OpenWindow(Action _closeAc, string info, int achievementID = -1)
    {
        closeAc = _closeAc;
        txt_Info.text = info;
        if (achievementID >= 0)
            img_Sou.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(achievementID);
        Singleton<AudioSourceManager>.Instance.PlayAudioLevelATFail();
        HCUtils.Show(zhezhao);
        HCUtils.Show(main);
    }

    public void Z_BtnClick_CloseWindow()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        Action ac = closeAc;
        closeAc = null;
        ac?.Invoke();
    }
}
