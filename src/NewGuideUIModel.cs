/*
 * Marks a guide overlay region and tells the parent NewGuideUI's touch controller which inputs to
 * block when the pointer goes down on it. Awake reuses or adds an EventTrigger and registers a
 * PointerDown entry, but only when a NewGuideUI is found among the parents. On click, the optional
 * pass-through forwards the click to the UI object beneath the overlay, and then clickAction runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class NewGuideUIModel : MonoBehaviour,IPointerClickHandler
{
    NewGuideUI guideUI;
    EventTrigger _eventTrigger;
    public bool isLockArea;
    public bool isLockClick;
    public bool isLockPinch;
    public bool isLockDrag;
    public bool isOpenUiClickPass;
    public System.Action clickAction = null;
    bool hasPassedEvent = false;
    GameObject passObj = null;
    public void Awake()
    {
        // guideUI is set only here, and the PointerDown listener that reads it exists only when
        // this lookup succeeds.
        guideUI = GetComponentInParent<NewGuideUI>();
        if (guideUI != null)
        {
            _eventTrigger = gameObject.GetComponent<EventTrigger>();
            if (_eventTrigger == null)
            {
                _eventTrigger = gameObject.AddComponent<EventTrigger>();
            }
            EventTrigger.Entry _entry_Down = new EventTrigger.Entry();
            _entry_Down.eventID = EventTriggerType.PointerDown;
            _entry_Down.callback.AddListener(InputInLockArea);
            _eventTrigger.triggers.Add(_entry_Down);
        }
    }
    public void SetL_clickAction(System.Action _action)
    {
        this.clickAction = _action;
    }

    public void RmL_clickAction()
    {
        this.clickAction = null;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isOpenUiClickPass)
        {
            PassEvent(eventData, ExecuteEvents.pointerClickHandler);
        }
        clickAction?.Invoke();
    }
    void InputInLockArea(BaseEventData data)
    {
        // The locked area takes priority: when it is set, the click, drag and pinch flags are left
        // alone. These flags are only ever set to true here.
        if (isLockArea)
        {
            guideUI.touchInputController.IsInputOnLockedArea = true;
        }
        else
        {
            if (isLockClick)
            {
                guideUI.touchInputController.IsInputLockClick = true;
            }
            if (isLockDrag)
            {
                guideUI.touchInputController.IsInputLockDrag = true;
            }
            if (isLockPinch)
            {
                guideUI.touchInputController.IsInputLockPinch = true;
            }
        }
    }

    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
    {
        HCUtils.DLog("pass");
        //防止函数反复执行
        if (hasPassedEvent) 
            return;
        // The flag blocks re-entry, for example when the forwarded event reaches a handler that
        // calls PassEvent again during the same pass.
        hasPassedEvent = true;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, results);
        GameObject current = data.pointerCurrentRaycast.gameObject;

        for (int i = 0; i < results.Count; i++)
        {
            passObj= results[i].gameObject;


            // Skips the object that received the click and the four mask pieces by name, so the
            // click reaches what lies beneath the overlay.
            if (current != passObj && passObj.name!= "bottomMask" && passObj.name != "upMask" && passObj.name != "rightMask" && passObj.name != "leftMask")
            {
                
                // Execute returns true when the object handled the event type, so breaking here
                // delivers the event to only one object.
                if (ExecuteEvents.Execute(passObj, data, function))
                {
                   
                    HCUtils.DLog(passObj.name);
                    break;
                }
            }
        }
        results.Clear();
        hasPassedEvent = false;
    }
    private void OnDestroy()
    {
        // Drops the callback so this component no longer holds the caller's delegate.
        this.RmL_clickAction();
    }
}
