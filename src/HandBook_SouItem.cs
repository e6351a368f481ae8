/// <summary>
/// 图鉴中的纪念品格，点击打开关卡内的纪念品面板
/// </summary>
public class HandBook_SouItem : LockIconItem
{
    [InspectorAddTileAndStyleAttribute("纪念品详情TC", "")]
    public SouInfoTC_Level souInfoTC;

    public void InitBtn()
    {
        btn_Click.onClick.RemoveAllListeners();
        btn_Click.onClick.AddListener(() =>
        {
            Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
            // id is an absolute souvenir ID, and the current scene's levelID is used as its city;
            // for example, id 33 in level 2 opens relative item 3.
            souInfoTC.OpenWindow(HCUtils.ConvertToRelativeID(id, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
        });
    }
}
