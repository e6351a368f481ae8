using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图鉴中的纪念品格，点击打开关卡内的纪念品面板
/// </summary>
public class HandBook_SouItem : MonoBehaviour
{
    public Image img_Icon;
    public GameObject obj_Lock;
    public Button btn_Click;

    private int id;
    private bool isLock;

    public void Init(Sprite sprite, bool _isLock, int _id)
    {
        id = _id;
        isLock = _isLock;
        img_Icon.sprite = sprite;
        img_Icon.color = isLock ? new Color(0.2f, 0.2f, 0.2f, 0.2f) : Color.white;
        if (isLock)
            HCUtils.Show(obj_Lock);
        else
            HCUtils.Hide(obj_Lock);
    }

    [InspectorAddTileAndStyleAttribute("纪念品详情TC", "")]
    public SouInfoTC_Level souInfoTC;

    public void InitBtn()
    {
        btn_Click.onClick.RemoveAllListeners();
        btn_Click.onClick.AddListener(() =>
        {
            Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
            souInfoTC.OpenWindow(HCUtils.ConvertToRelativeID(id, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
        });
    }
}
