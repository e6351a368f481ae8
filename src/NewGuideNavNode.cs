/*
 * Marks a scene object as a guide target, tracked in a static registry keyed by GuideNavNodeName.
 * Nodes register in Awake and unregister in OnDestroy. Callers query the registry with GetNavNode
 * or CheckNode, and AddNavNodeInDic registers a node under any name. Awake also caches the
 * RectTransform or the Transform, depending on guideType.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewGuideNavNode : MonoBehaviour {

    /// <summary>
    /// 新手引导节点
    /// </summary>
    public GuideNavNodeName guideName;

    /// <summary>
    /// Static, so entries outlive scene loads until their node is destroyed; the first node
    /// registered under a name wins.
    /// </summary>
    public static Dictionary<GuideNavNodeName,NewGuideNavNode> guideNavNodeDic = new Dictionary<GuideNavNodeName, NewGuideNavNode>();

    public NewGuideType guideType = NewGuideType.UiGuide;

    /// <summary>
    /// UGUIdex 
    /// </summary>
    [Header("ugui")]
    [HideInInspector]
    public RectTransform targetRTran;

    /// <summary>
    /// touch
    /// </summary>
    [Header("touch")]
    public Vector2 guideAreaSize;
    public Vector3 guideAreaOffset;
    public Color guideAreaGizmosColor = Color.red;
    [HideInInspector]
    public Transform targetTran;

    /// <summary>
    /// Returns null for an unregistered name instead of throwing.
    /// </summary>
    public static NewGuideNavNode GetNavNode(GuideNavNodeName id)
    {
        if (guideNavNodeDic.ContainsKey(id))
        {
            return guideNavNodeDic[id];
        }
        return null;
    }

    public static bool CheckNode(GuideNavNodeName id)
    {
        return guideNavNodeDic.ContainsKey(id);
    }

    /// <summary>
    /// Unlike Awake registration, this skips the Guide_1000 lower bound.
    /// </summary>
    public static void AddNavNodeInDic(GuideNavNodeName guideName, NewGuideNavNode navNode)
    {
        if (guideNavNodeDic.ContainsKey(guideName))
        {
            return;
        }
        guideNavNodeDic.Add(guideName,navNode);
    }

    private void AddNavNodInToDic()
    {
        if (this.guideName != GuideNavNodeName.null_node)
        {
            // Only names at or above Guide_1000 register themselves, and a name already taken
            // keeps its first node.
            if (!guideNavNodeDic.ContainsKey(guideName) && guideName >= GuideNavNodeName.Guide_1000)
            {
                guideNavNodeDic.Add(guideName, this);
            }
        }
    }
    
    private void RmNavNodeFromDic()
    {
        // Removes the entry only when this node owns it, so destroying a duplicate keeps the
        // registered one.
        if (guideNavNodeDic.ContainsKey(guideName) && ReferenceEquals(guideNavNodeDic[guideName], this))
        {
            guideNavNodeDic.Remove(guideName);
        }
    }
    
    public void Awake()
    {
       AddNavNodInToDic();
       Init();
    }
    
    public void Init()
    {
        // Any other guideType leaves both target fields unset.
        switch (guideType)
        {
            case NewGuideType.UiGuide:
                InitUguiGuid();
                break;
            case NewGuideType.TouchGuide:
                InitTouchGuid();
                break;
        }
    }

    private void InitUguiGuid()
    {
        targetRTran = this.gameObject.GetComponent<RectTransform>();
    }
    
    private void InitTouchGuid()
    {
        targetTran = transform;
    }

    public void OnDestroy()
    {
        RmNavNodeFromDic();
    }

}
