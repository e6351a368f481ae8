using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挑战成功弹窗：显示获得的纪念品，关闭后回调
/// </summary>
public class ChallangeSucTC_YJTc : MonoBehaviour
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

    public void OpenWindow(Action _closeAc, int achievementID = -1)
    {
        closeAc = _closeAc;
        if (achievementID >= 0)
            img_Sou.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(achievementID);
        Singleton<AudioSourceManager>.Instance.PlayAudioLevelATSuc();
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
