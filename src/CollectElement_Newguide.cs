/// <summary>
/// 新手引导需要--收集页面内的物品数据带有新手引导的相关数据，可能会稍加修改
/// </summary>
public class CollectElement_Newguide : CollectElement
{
    /// <summary>
    /// 点击了收集某个物品 时的方法触发
    /// </summary>
    public void ClickCollectElment()
    {
        if (!MainObj.activeSelf)
        {
            return;
        }
        // Only when the collect box accepts the click are the sound played and further clicks
        // disabled; its callback hides MainObj, which the guard above then checks.
        if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickCollectModel(this, () =>
        {
            HCUtils.Hide(MainObj);
        }))
        {
            Singleton<AudioSourceManager>.Instance.PlayAduioSpecialEffect();
            ElementContent.SetClickState(false);
        }
    }
}
