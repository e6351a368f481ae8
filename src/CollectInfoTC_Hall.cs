using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大厅特产详情面板
/// </summary>
public class CollectInfoTC_Hall : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public Image img_Icon;
    public Text txt_Name;
    public Text txt_Des;
    public Text txt_State;

    public void OpenWindow(int specialID, Sprite sprite, bool isLock)
    {
        SpecialtyCFG cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>()._SpecialtyCfgs[specialID];
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        img_Icon.sprite = sprite;
        img_Icon.color = isLock ? new Color(0.2f, 0.2f, 0.2f, 0.2f) : Color.white;
        txt_Name.text = cfg.specialtyName;
        txt_Des.text = cfg.specialtyDescription;
        txt_State.text = isLock ? "未获得" : "已获得";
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
