/*
 * Creates the tips canvas and the bottom tip panel lazily on first request and returns the panel's
 * TipsFcService. GetTipsFc parents the panel under the canvas from GetTipsCanvas, so the canvas
 * always exists before the panel is attached to it.
 */
using UnityEngine;

public class TipsMgr : MonoSingleton<TipsMgr>
{
    public GameObject tipsCanvasPref;
    Transform TipsCanvasTran;
    Canvas tipsCavas;


    public GameObject tipsFcPref;
    GameObject tipsFcObj;
    Transform tipsFcTran;
    TipsFcService tipsFcService;

    Transform GetTipsCanvas()
    {
        // Unity's == treats a destroyed object as null, so a destroyed canvas is instantiated
        // again.
        if (TipsCanvasTran==null)
        {
            TipsCanvasTran= GameObject.Instantiate(tipsCanvasPref).transform;
            //初始化配置摄像机
            tipsCavas = TipsCanvasTran.GetComponent<Canvas>();
            tipsCavas.worldCamera = Camera.main;
            tipsCavas.sortingLayerName = "Tips";
            tipsCavas.sortingOrder = 1;
            tipsCavas.planeDistance = 15;

        }

        return TipsCanvasTran;
    }

    /// <summary>
    /// 获取底部提示服务
    /// </summary>
    /// <returns></returns>
    public TipsFcService GetTipsFc()
    {
        // Unity's bool conversion is false for a destroyed object, so the panel is rebuilt if it
        // was destroyed.
        if (!tipsFcObj)
        {
            tipsFcObj = GameObject.Instantiate(tipsFcPref);
            tipsFcTran = tipsFcObj.transform;
            tipsFcTran.SetParent(GetTipsCanvas());
            tipsFcObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            tipsFcObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            tipsFcObj.transform.localScale = Vector3.one;
            tipsFcService = tipsFcObj.GetComponent<TipsFcService>();
        }

        // Moving the panel to last sibling on every call draws it above the canvas's other
        // children.
        tipsFcTran.SetAsLastSibling();
        return tipsFcService;
    }
}
