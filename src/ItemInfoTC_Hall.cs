/*
 * Shared base for hall detail popups: subclasses pass their own icon and name widgets to ShowInfo.
 * ShowInfo plays the button sound, fills the fields and shows the panel and mask, and the close
 * button hides both.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大厅特产/纪念品详情面板的公用部分：显示图标、名称、描述和获得状态，关闭按钮
/// </summary>
public class ItemInfoTC_Hall : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public Text txt_Des;
    public Text txt_State;

    /// <summary>
    /// 未获得时图标变暗，状态显示"未获得"，否则显示 getStr
    /// </summary>
    protected void ShowInfo(Image img, Text txtName, Sprite sprite, bool isLock, string itemName, string des, string getStr)
    {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        img.sprite = sprite;
        // Locked items get a dark, mostly transparent tint; unlocked ones are reset to white, so a
        // reused icon loses the old tint.
        img.color = isLock ? new Color(0.2f, 0.2f, 0.2f, 0.2f) : Color.white;
        txtName.text = itemName;
        txt_Des.text = des;
        txt_State.text = isLock ? "未获得" : getStr;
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
