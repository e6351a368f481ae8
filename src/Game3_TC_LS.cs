/*
 * Base for choice panels. InitTC stores the parent and clears isOpened, OpenWindow shows the panel
 * and sets it, and isInit guards one-time subclass setup.
 */
using UnityEngine;

public class Game3_TC_LS : MonoBehaviour
{
    protected TC_Game3_WZJQ_LS parentTC_comp;
    [HideInInspector]
    public bool isOpened;//是否打开
    protected bool isInit;//是否已经初始化

    public virtual void InitTC(TC_Game3_WZJQ_LS comp)
    {
        parentTC_comp = comp;
        isOpened = false;
    }
    public virtual void OpenWindow() { HCUtils.Show(gameObject.transform); isOpened = true; }
}
