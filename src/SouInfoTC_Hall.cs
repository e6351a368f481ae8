using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大厅纪念品详情面板
/// </summary>
public class SouInfoTC_Hall : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public Image img_Sou;
    public Text txt_SouName;
    public Text txt_Des;
    public Text txt_State;

    public void OpenWindow(int souID, Sprite sprite, bool isLock)
    {
        SouvenirCFG cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SouvenirCFGDataAsset>()._SouvenirCfgs[souID];
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        img_Sou.sprite = sprite;
        img_Sou.color = isLock ? new Color(0.2f, 0.2f, 0.2f, 0.2f) : Color.white;
        txt_SouName.text = cfg.souvenirName;
        txt_Des.text = cfg.souvenirDescription;
        txt_State.text = isLock ? "未获得" : "已领取";
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
    }

    public void Z_BtnClick_CloseWindow()
    {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
    }
}
