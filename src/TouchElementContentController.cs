/*
 * Routes taps on the world view to clickable ElementContent objects. Awake gets the
 * MobileTouchCamera, Camera and TouchInputController from the main camera's object. Start
 * subscribes to that controller's events, and OnDestroy removes the same handlers. Only a click
 * does work: it casts a 2D ray from the tap point, and if the hit collider carries an
 * ElementContent, it calls Click when that object's isTcElementContent flag matches the mode set
 * through IsLockClick.
 */
using UnityEngine;

public class TouchElementContentController: MonoBehaviour
{
    private Camera cam;
    private MobileTouchCamera mobileTouchCamera;
    private TouchInputController touchInputController;

    private bool isTCopen;
    
    /// <summary>
    /// Write-only switch stored in isTCopen and read on each click to choose which ElementContent
    /// objects respond.
    /// </summary>
    public  bool IsLockClick
    {
        set { isTCopen = value; }
    }
    
    public void Awake()
    {
        // All three components must be on the Camera.main object, since Start and OnDestroy use
        // touchInputController directly.
        mobileTouchCamera = Camera.main.GetComponent<MobileTouchCamera>();
        cam = mobileTouchCamera.GetComponent<Camera>();
        touchInputController = cam.GetComponent<TouchInputController>();
    }

    public void Start()
    {
        // Each handler added here is removed one for one in OnDestroy, so the controller keeps no
        // handler of a destroyed object.
        touchInputController.OnInputClick += InputControllerOnInputClick;
        touchInputController.OnFingerDown += InputControllerOnFingerDown;
        touchInputController.OnFingerUp += InputControllerOnFingerUp;    
        touchInputController.OnDragStart += InputControllerOnDragStart;    
        touchInputController.OnDragUpdate += InputControllerOnDragUpdate;    
        touchInputController.OnDragStop += InputControllerOnDragStop;     
    }
    
    public void OnDestroy() 
    {
        
        touchInputController.OnInputClick -= InputControllerOnInputClick;
        touchInputController.OnFingerDown-= InputControllerOnFingerDown;
        touchInputController.OnFingerUp-= InputControllerOnFingerUp;    
        touchInputController.OnDragStart-= InputControllerOnDragStart;    
        touchInputController.OnDragUpdate-= InputControllerOnDragUpdate;    
        touchInputController.OnDragStop-= InputControllerOnDragStop;  
    }
    
    Component ClickCollider { get; set; }

    void InputControllerOnInputClick( Vector3   clickPosition , bool isDoubleClick, bool isLongTap ) 
    {
        // isLongTap is not passed on, so a long tap acts as a normal click; only the double-click
        // flag is forwarded.
        RequestClickHideElement(GetClosest2DColliderAtScreenPoint( clickPosition ),isDoubleClick,isTCopen);
    }
    

    /// <summary>
    /// The finger and drag handlers are empty, so only clicks lead to any action here.
    /// </summary>
    void InputControllerOnFingerDown(Vector3 fingerDownPos)
    {
    }

    void InputControllerOnFingerUp()
    {
    }

    void InputControllerOnDragStart(Vector3 clickPosition, bool isLongTap)
    {
    }

    void InputControllerOnDragUpdate(Vector3 dragPosStart, Vector3 dragPosCurrent, Vector3 correctionOffset)
    {
    }

    void InputControllerOnDragStop(Vector3 dragStopPos, Vector3 dragFinalMomentum)
    {
    }
    
    
    ElementContent clickContent;
    
    public Component GetClosest2DColliderAtScreenPoint( Vector3 screenPoint)
    {
        Component closestCollider = null; // closest collider on Z
        var closestColliderOnZ = float.MaxValue;

        // Casts a 2D ray from the camera through the screen point and keeps the first collider
        // hit; closestColliderOnZ stays at float.MaxValue, so any hit passes the distance test.
        var ray2d = mobileTouchCamera.Cam.ScreenPointToRay( screenPoint );              
        var hit2d = Physics2D.Raycast( ray2d.origin, ray2d.direction);
        if (hit2d && hit2d.distance < closestColliderOnZ)
        {
            closestCollider = hit2d.collider;
        }
        return closestCollider;
    }

    public void RequestClickHideElement(Component colliderComponent,bool isDoubleClick,bool isUIGameTCOpen)
    {
        // Returns early unless the hit object has an ElementContent; ClickCollider and
        // clickContent are set only after this check, so a miss leaves their previous values.
        if (colliderComponent == null || colliderComponent.GetComponent<ElementContent>()==null) return;
        
        
        ClickCollider = colliderComponent;
        
        clickContent = ClickCollider.GetComponent<ElementContent>();
        
        if (ClickCollider != null && clickContent!=null)
        {
            // The mode picks one group: when the flag is true, only objects with
            // isTcElementContent respond; otherwise only objects without it respond. With the flag
            // true, tapping a normal object does nothing.
            if (isUIGameTCOpen)
            {
                if (clickContent.isTcElementContent)
                {
                    clickContent.Click(isDoubleClick);
                }
            }
            else
            {
                if (!clickContent.isTcElementContent)
                {
                    clickContent.Click(isDoubleClick);
                }
            }
        }
    }
    
}
