using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特产管理器：按关卡配置的数量与权重随机显示场景中的特产
/// </summary>
public class CollectManangerNew : MonoBehaviour
{
    [InspectorLabelChange("特产分组", true)]
    public List<Transform> groups = new List<Transform>();
    [InspectorLabelChange("特产图片，按关卡内相对ID", true)]
    public Sprite[] sprite_Collects;

    public void InitLevelData(int levelID)
    {
        LevelCollectCFG cfg = MonoSingleton<CFGMananger>.Instance.GetLevelInfo(levelID);
        List<CollectElement> hidden = new List<CollectElement>();
        foreach (Transform group in groups)
        {
            foreach (CollectElement element in group.GetComponentsInChildren<CollectElement>(true))
            {
                // Every special starts hidden and joins the hidden pool that candidates are drawn
                // from.
                HCUtils.Hide(element.MainObj);
                // Guide specials keep their own click handler.
                if (!(element is CollectElement_Newguide))
                    element.ElementContent.SetL_ClickAction(() => ClickCollect(element));
                hidden.Add(element);
            }
        }
        // The max is inclusive because the int Range excludes its max. For example, min 2 and max
        // 4 gives 2, 3 or 4.
        int showCount = Random.Range(cfg.minSpecialCount, cfg.maxSpecialCount + 1);
        for (int n = 0; n < showCount; n++)
        {
            int weightSum = 0;
            for (int i = 0; i < cfg.specialTypeID.Count; i++)
            {
                // Only types that still have hidden candidates add weight, so exhausted types drop
                // out.
                if (hidden.Exists(e => e.collectID == cfg.specialTypeID[i]))
                    weightSum += cfg.speicalWeight[i];
            }
            // When no candidates remain, the loop stops early and fewer than showCount may appear.
            if (weightSum <= 0)
                return;
            // For example, weights 3 and 1 give value 0–3. Values 0–2 pick the first type and 3
            // picks the second.
            int value = Random.Range(0, weightSum);
            for (int i = 0; i < cfg.specialTypeID.Count; i++)
            {
                List<CollectElement> candidates = hidden.FindAll(e => e.collectID == cfg.specialTypeID[i]);
                if (candidates.Count == 0)
                    continue;
                value -= cfg.speicalWeight[i];
                if (value < 0)
                {
                    CollectElement element = candidates[Random.Range(0, candidates.Count)];
                    // The chosen special is removed so it can never be picked twice.
                    hidden.Remove(element);
                    element.ElementContent.SetClickState(true);
                    HCUtils.Show(element.MainObj);
                    break;
                }
            }
        }
    }

    private void ClickCollect(CollectElement element)
    {
        // The click is disabled only if the collect box accepts. Hiding happens in the box's
        // callback.
        if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickCollectModel(element, () => HCUtils.Hide(element.MainObj)))
        {
            Singleton<AudioSourceManager>.Instance.PlayAduioSpecialEffect();
            element.ElementContent.SetClickState(false);
        }
    }

    public Sprite BaseIdGetCollectSprite(int id)
    {
        // id is the relative ID within this level and must index sprite_Collects.
        return sprite_Collects[id];
    }
}
