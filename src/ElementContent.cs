/*
 * Keeps two kinds of click handlers for a sprite element with a 2D box collider: delegates that
 * code registers, and UnityEvents set in the inspector. Click runs one pair of handlers, chosen by
 * the double-click flag, unless isOpenClick has been turned off. The renderer and collider are
 * looked up the first time they are used and then cached through their properties. The resize
 * helpers set the sprite's size in world units and then build the collider size from it, so
 * RestImgeSize should run before the box helpers.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 当点击元素进行战斗时候 需要将脚本内部的东西全部清空
/// </summary>
//状态脚本存放点击代理 已经存放双击代理，并且可以向这两个代理中添加方法
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class ElementContent : MonoBehaviour 
{
    public bool isTcElementContent;
    public UnityEngine.Events.UnityEvent clickEvent;
    public UnityEngine.Events.UnityEvent doubleClickEvent;
    //判定点击时候是否开启点击效果
    private bool isOpenClick = true;
    #region 查找本物组件
    private BoxCollider2D box2D;
    /// <summary>
    /// The cache check uses Unity's overloaded null test, so a destroyed renderer reads as null and
    /// GetComponent is called again.
    /// </summary>
    public SpriteRenderer SprteR {
        get {
            if (spriteR != null) {
                return spriteR;
            } else {
                return spriteR = transform.GetComponent<SpriteRenderer>();
            }
        }
    }

    public BoxCollider2D Box2D {
        get {
            if (box2D != null) {
                return box2D;
            } else {
                return box2D = GetComponent<BoxCollider2D>();
            }
        }
    }
    //图层信息
    public int LayerValue {
        get {
            // Uses SprteR, so the renderer is cached on first use.
            return SprteR.sortingOrder;
        }

        set {
            SprteR.sortingOrder = value;
        }
    }

    private System.Action clickAction;
    private System.Action doubleClickAction;
    private SpriteRenderer spriteR;
    #endregion

    #region 提供修改本物属性修改的方法
    /// <summary>
    /// When false, Click returns before running any handler, but the collider stays active;
    /// SetBoxState is the separate switch that turns the collider itself off.
    /// </summary>
    public void SetClickState(bool _state) {
        isOpenClick = _state;
    }

    public void SetBoxState(bool _state) {
        Box2D.enabled = _state;
    } 

    /// <summary>
    /// Added in world units to the sprite size by RestBoxSize and RestAndEnlargeBoxSize.
    /// </summary>
    public Vector2 boxSizeOffset;
    #endregion

    /// <summary>
    /// A single click runs clickAction and then clickEvent, so code-registered handlers always run
    /// before inspector listeners; a double click runs the double-click pair in the same order.
    /// </summary>
    public void Click(bool isDoubleClick = false) {

        if (!isOpenClick) {
            return;
        }

        if (!isDoubleClick) {
            //首先执行脚本内部方法，再执行策划添加的方法{但是不排除策划自行操作覆盖脚本的方法}
            clickAction?.Invoke();
            if(clickEvent != null) {
                clickEvent.Invoke();
            }
        } else {
            doubleClickAction?.Invoke();
            if (doubleClickEvent != null) {
                doubleClickEvent.Invoke();
            }
        }
    }
    //-------------------------------这里是使用方法的图块---------------------------------

    #region 方法重载

    /// <summary>
    /// 追加方法
    /// </summary>
    /// <param name="_action"></param>
    public void AddL_ClickAction(System.Action _action) {
        // Removing first keeps one delegate from being subscribed twice: adding the same method
        // twice still leaves one entry.
        clickAction -= _action;
        clickAction += _action;
    }

    /// <summary>
    /// 重设方法（清空原本代理中的所有方法，添加一个新的方法）
    /// </summary>
    /// <param name="_action"></param>
    public void SetL_ClickAction(System.Action _action) {
        // Clearing and then adding leaves only _action; passing null leaves the delegate empty.
        clickAction = null;
        clickAction += _action;
    }
    /// <summary>
    /// 移除方法
    /// </summary>
    /// <param name="_action"></param>
    public void RmL_ClickAtion(System.Action _action = null) {
        // With no argument, or null, every click handler is dropped.
        if (_action != null) {
            clickAction -= _action;
        } else {
            clickAction = null;
        }
    }


    /// <summary>
    /// 追加方法
    /// </summary>
    /// <param name="_action"></param>
    public void AddL_DoubleClickAction(System.Action _action) {
        doubleClickAction -= _action;
        doubleClickAction += _action;
    }

    /// <summary>
    /// 重设方法（清空原本代理中的所有方法，添加一个新的方法）
    /// </summary>
    /// <param name="_action"></param>
    public void SetL_DoubleClickAction(System.Action _action) {
        doubleClickAction = null;
        doubleClickAction += _action;
    }
    /// <summary>
    /// 移除方法
    /// </summary>
    /// <param name="_action"></param>
    public void RmL_DoubleClickAction(System.Action _action = null) {
        if (_action != null) {
            doubleClickAction -= _action;
        } else {
            doubleClickAction = null;
        }
    }


    /// <summary>
    /// Clears both delegates so this component no longer holds references to the registered
    /// handlers once it is destroyed.
    /// </summary>
    private void OnDestroy() {
        RmL_DoubleClickAction();
        RmL_ClickAtion();
    }


    /// <summary>
    /// 清空代理
    /// </summary>
    public void RmL_AllAction() {
        RmL_DoubleClickAction();
        RmL_ClickAtion();
    }
    #endregion

    //------------------------------------------------------
    //重置大小
    public void RestImgeSize() {
        if (!SprteR || !SprteR.sprite) {
            return;
        }
        // Converts the sprite's pixel rect to world units, e.g. 200x100 pixels at 100 pixels per
        // unit gives a size of 2x1; SpriteRenderer.size only changes what is drawn in Sliced or
        // Tiled draw mode, and resetting the scale keeps that size from being multiplied.
        SprteR.size = SprteR.sprite.rect.size / SprteR.sprite.pixelsPerUnit;
        transform.localScale = Vector3.one;
    }

    public void RestBoxSize() {
        if (!SprteR || !Box2D) {
            return;
        }
        // For example, a sprite size of 2x1 with an offset of (0.2, 0.2) gives a box of 2.2x1.2.
        Box2D.size = SprteR.size + boxSizeOffset;
    }
    
    //增大一些
    public void RestAndEnlargeBoxSize() {
        if (!SprteR || !Box2D) {
            return;
        }
        Box2D.size = SprteR.size + boxSizeOffset;
        // The 1.2 factor applies after the offset, so 2.2x1.2 becomes 2.64x1.44.
        Box2D.size *= 1.2f;
    }


}
