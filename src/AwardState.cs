using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Progress of one daily reward slot; None means it was never set up.
/// </summary>
public enum AwardState
{
    None,
    UnFinish,//未完成
    UnGet,//未领取
    Got,//已领取
}
