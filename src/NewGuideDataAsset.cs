using System;

/// <summary>
/// 新手指引进度：各步骤完成后置为 true
/// </summary>
[Serializable]
public class NewGuideDataAsset : BaseLocalData
{
    //是否已进入过新手场景
    public bool isFirstEnterNewScene;
    //是否已进入过敦煌
    public bool isEnterDHFirst;
}
