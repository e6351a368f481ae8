/*
 * Turns pointer presses on this object into lock flags on the main camera's TouchInputController,
 * and can fire clickAction when a press and its release land on objects with the same name.
 * isLockArea takes precedence: when it is set, only IsInputOnLockedArea is raised and the
 * per-gesture flags are skipped.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LockInputArea : MonoBehaviour
{

    public UnityEvent clickAction;
    TouchInputController touchInputController;
    EventTrigger eventTrigger;
    public bool isLockClick;
    public bool isLockPinch;
    public bool isLockDrag;
    string obj_Name;
    public bool isLockArea = true;
    public void Awake()
    {
        // Without a TouchInputController on the main camera no trigger entry is registered, so
        // this script never hooks up InputInLockArea.
        touchInputController = Camera.main.GetComponent<TouchInputController>();
        if (touchInputController != null)
        {
            eventTrigger = gameObject.GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                eventTrigger = gameObject.AddComponent<EventTrigger>();
            }
            EventTrigger.Entry myClick = new EventTrigger.Entry();
            myClick.eventID = EventTriggerType.PointerDown;
            myClick.callback.AddListener(InputInLockArea);
            eventTrigger.triggers.Add(myClick);
        }
    }

    public void InputInLockArea(BaseEventData data)
    {
        if (isLockArea)
        {
            touchInputController.IsInputOnLockedArea = true;
            return;
        }
        if (isLockClick)
        {
            touchInputController.IsInputLockClick = true;
        }
        if (isLockDrag)
        {
            touchInputController.IsInputLockDrag = true;
        }
        if (isLockPinch)
        {
            touchInputController.IsInputLockPinch = true;
        }
    }

    public void Z_BtnClik_OnMouseDown(BaseEventData data)
    {
        PointerEventData p = data as PointerEventData;
        try
        {
            // This records the name of the object hit at press time. If the raycast hit nothing,
            // the exception is caught and the name from an earlier press stays.
            obj_Name = p.pointerPressRaycast.gameObject.name;
        }
        catch { }
        if (isLockArea)
        {
            touchInputController.IsInputOnLockedArea = true;
            return;
        }
        // Unlike InputInLockArea, this handler never sets the pinch lock.
        if (isLockClick)
        {
            touchInputController.IsInputLockClick = true;
        }
        if (isLockDrag)
        {
            touchInputController.IsInputLockDrag = true;
        }
    }

    public void Z_BtnClik_OnMouseUp(BaseEventData data)
    {
        PointerEventData p = data as PointerEventData;
        try
        {
            // Because names are compared rather than objects, a release over a different object
            // with the same name also fires clickAction.
            if (obj_Name == p.pointerCurrentRaycast.gameObject.name)
            {
                clickAction?.Invoke();
            }
        }
        catch { }
    }
}
