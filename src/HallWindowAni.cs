/*
 * Window animation with no motion: Awake takes the main object from the HallWindowBase on the same
 * object, Bron resets its scale to 1, and PlayShow and PlayBack run their callbacks at once.
 */
using UnityEngine;

public class HallWindowAni : ItemAni
{
    HallWindowBase _windowbase;
    Transform _mainTran;
    void Awake()
    {
        _windowbase = this.GetComponent<HallWindowBase>();
        _mainTran = _windowbase._mainObj.transform;
    }
    public override void Bron()
    {
        _mainTran.localScale = Vector3.one;
    }
    public override void PlayShow(System.Action _actionA)
    {
        if (_actionA != null)
        {
            _actionA();
        }
    }
    public override void PlayBack(System.Action _action)
    {
        if (_action != null)
        {
            _action();
        }
    }
}
