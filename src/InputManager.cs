/*
 * Turns left-button or single-touch presses into Click, Hold and Release events. Each event casts
 * a ray from the detection camera under a layer mask and acts on the hit. A Click records the hit
 * layer in m_OnClickLayer and caches the furniture, safe or character under the pointer. Holds
 * then feed a dragged character's path to Pathfinder, and a Release ends that path or opens a
 * customization, color-picker or safe-upgrade window. Input is read only while DetectionEnable is
 * true, the game is not paused and m_HotControl is false, and opening a window switches detection
 * off.
 */
using UnityEngine;

public class InputManager : Singleton<InputManager>
{
    [SerializeField]
    public Camera m_DetectionCamera;
	private Camera m_HudCamera;
    /// <summary>
    /// Layer hit by the press that began the current gesture, or -1 when there is none or the press
    /// was refused. Hold and Release branch on it, and every Release that gets past the hit test
    /// resets it.
    /// </summary>
    private int m_OnClickLayer = -1;

    private Vector3 m_OnClickScreenPos;
    private Vector3 m_OnHoldScreenPos;
    private Vector3 m_OnReleaseScreenPos;
    private Vector3 m_3DPressedPos;
    public Vector3 OnClickScreenPos { get { return m_OnClickScreenPos; } }
    public Vector3 OnHoldScreenPos { get { return m_OnHoldScreenPos; } }
    public Vector3 OnReleaseScreenPos { get { return m_OnReleaseScreenPos; } }
    /// <summary>
    /// While true, Update ignores all input, so no event is sent.
    /// </summary>
    public bool m_HotControl = false;

    /// <summary>
    /// Maximum length of every raycast, in world units.
    /// </summary>
    private static int s_RaycastLenght = 500;
    public static int s_FloorLayer = 9;
    public static int s_ObstacleLayer = 10;
    public static int s_InteractiveLayer = 11;
    public static int s_PlayerLayer = 12;
    public static int s_navMesh = 13;
    public static int s_Purchase = 14;
    public static int s_PlayerActifLayer = 16;

	/// <summary>
	/// Each mask sets the bit of one layer, e.g. 1 &lt;&lt; 13 = 8192. The floor mask is built from
	/// s_navMesh (13), not s_FloorLayer (9). Static initializers run in text order, so the layer
	/// values above are already set here.
	/// </summary>
	static int s_CollisionFloor = 1 << s_navMesh;
    static int s_CollisionObstacle = 1 << s_ObstacleLayer;
    static int s_CollisionInteractive = 1 << s_InteractiveLayer;
    static int s_CollisionPlayer = 1 << s_PlayerLayer;
    static int s_CollisionPurchase = 1 << s_Purchase;
    static int s_CollisionPlayerActif = 1 << s_PlayerActifLayer;

    /// <summary>
    /// The click mask (31744) includes idle players on layer 12. The hold mask (93184) swaps that
    /// for layer 16, where a character moves once its drag starts. During a drag the ray can
    /// therefore meet the moving character but not other idle ones.
    /// </summary>
    public static int s_OnClickMask = s_CollisionFloor | s_CollisionObstacle | s_CollisionInteractive | s_CollisionPlayer | s_CollisionPurchase;
    public static int s_OnClickMaskHold = s_CollisionFloor | s_CollisionObstacle | s_CollisionInteractive | s_CollisionPurchase| s_CollisionPlayerActif;
    
    /// <summary>
    /// True from a Click until its Release, which blocks a second Click in between.
    /// </summary>
    bool m_Pressed;

    public enum InputType
    {
        Click,
        Hold,
        Release,
    }

    bool m_IsDetectionEnable = false;
    /// <summary>
    /// With no detection camera the setter asserts and forces false, whatever value is given.
    /// Disabling clears m_Pressed, so a gesture in progress gets no Release event.
    /// </summary>
    public bool DetectionEnable { get { return m_IsDetectionEnable; } set {
            if (m_DetectionCamera == null)
            {
                DRAVATRODebug.AssertFail(false, "InputManager: No Camera detection has been set.");
                m_IsDetectionEnable = false;
                return;
            }

            m_IsDetectionEnable = value;
            if (!m_IsDetectionEnable)
            {
                m_Pressed = false;
            }
        }
    }

    void Start()
    {
        // Detection stays off until DetectionEnable is set true from outside Start.
        DetectionEnable = false;
        m_Pressed = false;
		m_HudCamera = Singleton<WindowsManager>.Instance.GetDisplayInfoByIndex(0, false).m_Camera;
    }

    void Update()
    {
        if (DetectionEnable && !Singleton<GameplayManager>.Instance.IsGamePaused && !m_HotControl)//new input ready
        {
            // Fires only on the frame the button goes down, with no gesture pressed and fewer than
            // two touches. The hold position and click layer are reset before SendInput fills the
            // layer in.
            if (Input.GetMouseButtonDown(0) && !m_Pressed && Input.touchCount < 2)
            {
                m_OnClickScreenPos = Input.mousePosition;
                m_OnHoldScreenPos = Vector3.zero;
                m_Pressed = true;
                m_OnClickLayer = -1;
                SendInput(InputType.Click, s_OnClickMask);
            }

            // GetMouseButton is also true on the down frame, so the first Hold runs in the same
            // frame as the Click. m_OnHoldScreenPos is written after SendInput, so during the call
            // it still holds the previous frame's position, which is zero on the first Hold.
            if (Input.GetMouseButton(0) && m_Pressed && Input.touchCount < 2)
            {
                SendInput(InputType.Hold, s_OnClickMaskHold);
                m_OnHoldScreenPos = Input.mousePosition;
            }
            else if ((Input.GetMouseButtonUp(0) || Input.touchCount < 2) && m_Pressed)
            {
                // Reached only when the Hold test failed while pressed. With fewer than two
                // touches that is enough, so letting go of the button sends the Release.
                m_OnReleaseScreenPos = Input.mousePosition;
                m_Pressed = false;
                SendInput(InputType.Release, s_OnClickMask);
            }
            if (Input.touchCount >= 2)
            {
                // A second finger ends a character's drag as a release would, before the pinch.
                if (m_OnClickLayer == s_PlayerLayer && Singleton<GameplayManager>.Instance.IsGameStart)
                {
                    ForceRelease();
                }
                // Every other gesture is dropped without a Release, and the cached targets are
                // cleared so nothing later acts on them.
                m_Pressed = false;
                m_OnClickLayer = -1;
                m_FurnitureBehavior = null;
                m_SafeBehavior = null;
                m_CharacterBehavior = null;
            }
        }                                                                                                                        
    }

    public void ForceRelease()
    {
        m_OnReleaseScreenPos = Input.mousePosition;
        m_Pressed = false;
        SendInput(InputType.Release, s_OnClickMask);
    }

    void SendInput(InputType i_InputType, int i_Mask)
    {
        // The ray goes through the current pointer position, not the stored click position.
        Ray ray = m_DetectionCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        bool bCastHit = Physics.Raycast(ray, out hit, s_RaycastLenght, i_Mask);

        // A release is handled even where the ray hits nothing, as it needs no hit.
        if (bCastHit || i_InputType == InputType.Release)
        {
            Collider hitCollider = hit.collider;
            // A Release that hit nothing gets -1 and a null collider, so only the Click and Hold
            // paths, which require a hit, read hitCollider.
            int objectLayer = bCastHit ? hitCollider.gameObject.layer : -1;
            
            if (i_InputType == InputType.Click)
            {
                // Stored first; a character that cannot move resets it to -1 below, so its later
                // Hold and Release do nothing.
                m_OnClickLayer = objectLayer;

                if (objectLayer == s_InteractiveLayer || objectLayer == s_Purchase)
                {
                    // Both components are looked up on the collider's grandparent. Either may be
                    // null, and Release decides between them.
                    m_FurnitureBehavior = hitCollider.transform.parent.parent.gameObject.GetComponent<FurnitureBehavior>();
                    m_SafeBehavior = hitCollider.transform.parent.parent.gameObject.GetComponent<SafeBehavior>();
                }
                else if (objectLayer == s_PlayerLayer)
                {
                    if (Singleton<GameplayManager>.Instance.IsGameStart)//gameplay phase
                    {
                        // During gameplay a movable character starts a path in Pathfinder and
                        // stops camera following. It also moves to layer 16, so the hold mask can
                        // see it.
                        m_CharacterBehavior = hitCollider.gameObject.GetComponent<CharacterBehavior>();
                        m_CharacterBehavior.TapNeed();
                        if (m_CharacterBehavior.CanMove == true)
                        {
                            Singleton<Pathfinder>.Instance.InitPathfinder(m_CharacterBehavior);
                            m_CharacterBehavior.StartPath();
                            // Failing to stop the camera at that point means players get weird angles since we activate a character that is not in the center of the screen
                            Singleton<CameraManager>.Instance.bFollowInput = false;
                            m_CharacterBehavior.gameObject.layer = s_PlayerActifLayer;
                        }
                        else
                        {
                            m_OnClickLayer = -1;
                        }
                         
                    }
                    else //Customization phase
                    {
                        // In customization only the character is cached; the Release opens its
                        // popup.
                        m_CharacterBehavior = hitCollider.gameObject.GetComponent<CharacterBehavior>();
                    }
                }
            }

            if (i_InputType == InputType.Hold)
            {
                if (m_OnClickLayer == s_PlayerLayer)
                {
                    if (Singleton<GameplayManager>.Instance.IsGameStart)
                    {
                        // Floor and purchase hits are ordinary points, which Pathfinder drops when
                        // within 2.5 units of the last point.
                        if (objectLayer == s_navMesh || objectLayer == s_Purchase)
                        {
                            Singleton<Pathfinder>.Instance.AddPoint(hit.point, false);
                        }
                        if (objectLayer == s_PlayerActifLayer)
                        {
                            // Pointing back at the moving character adds its own position as a
                            // point.
                            Singleton<Pathfinder>.Instance.AddPoint(m_CharacterBehavior._transform.position, false);
                        }
                        if (objectLayer == s_InteractiveLayer)
                        {
                            // Furniture the current action step needs, or that the character must
                            // open, gets a must-have point and an exact destination. Inactive
                            // furniture gets an ordinary point, and active furniture outside both
                            // cases adds none.
                            FurnitureBehavior furniturePtr = hitCollider.transform.parent.parent.gameObject.GetComponent<FurnitureBehavior>();
                            if (furniturePtr != null)
                            {
                                if (furniturePtr.IsActive && m_CharacterBehavior.CurrentActivity != null && m_CharacterBehavior.CurrentActivity.m_ActivityType != ActivityManager.TYPE.none)
                                {
                                    if (m_CharacterBehavior.CurrentActivity.m_Action[m_CharacterBehavior.CurrentActivity.m_ActionIndex]._Item == furniturePtr._ItemType)
                                    {
                                        Singleton<Pathfinder>.Instance.AddPoint(hit.point, true);
                                        m_CharacterBehavior.AccurateDestination(true);
                                    }
                                }
                                else if (m_CharacterBehavior.m_FurnitureToOpen == furniturePtr)
                                {
                                    Singleton<Pathfinder>.Instance.AddPoint(hit.point, true);
                                    m_CharacterBehavior.AccurateDestination(true);
                                }
                                else if (!furniturePtr.IsActive)
                                {
                                    Singleton<Pathfinder>.Instance.AddPoint(hit.point, false); 
                                }
                            }
                            // A safe on the same grandparent adds an ordinary point too.
                            SafeBehavior safePtr = hitCollider.transform.parent.parent.gameObject.GetComponent<SafeBehavior>();
                            if (safePtr != null)
                            {
                                Singleton<Pathfinder>.Instance.AddPoint(hit.point, false);
                            }

                            // While the path still has points this stays false. Otherwise a second
                            // ray, cast through the character's screen position, checks whether an
                            // interactive item lies under the character.
                            bool stillOnItem = false;
                            if (m_CharacterBehavior.Path.Count > 0)
                            {
                                stillOnItem = false;
                            }
                            else
                            {
                                Ray ray1 = m_DetectionCamera.ScreenPointToRay(m_DetectionCamera.WorldToScreenPoint(m_CharacterBehavior._transform.position));
                                RaycastHit hit1;
                                bool bCastHit1 = Physics.Raycast(ray1, out hit1, s_RaycastLenght, i_Mask);

                                if (bCastHit1)
                                {
                                    Collider hitCollider1 = hit1.collider;
                                    int objectLayer1 = hitCollider1.gameObject.layer;

                                    if (objectLayer1 == s_InteractiveLayer)//the char is still over an item
                                    {
                                        stillOnItem = true;
                                    }
                                }
                            }

                            // If the character is off any item and the pointed furniture is active
                            // or boxed, the drag ends itself with a Release. The recursive call
                            // resets m_OnClickLayer, and the outer call runs no Release block
                            // because its type is Hold.
                            if (stillOnItem == false && furniturePtr != null)
                            {
                                if (furniturePtr.IsActive || furniturePtr.IsInBox)
                                {
                                    m_OnReleaseScreenPos = Input.mousePosition;
                                    m_Pressed = false;
                                    SendInput(InputType.Release, s_OnClickMask);
                                }
                            }                            
                        }
                        // Touching an obstacle ends the drag at once.
                        if (objectLayer == s_ObstacleLayer)
                        {
                            m_OnReleaseScreenPos = Input.mousePosition;
                            m_Pressed = false;
                            SendInput(InputType.Release, s_OnClickMask);
                        }
                    }
                    else if (Vector3.Distance(m_OnClickScreenPos, Input.mousePosition) > 10.0f)
                    {
                        // Before gameplay, moving the pointer more than 10 pixels from the click
                        // cancels the pending popup. From (100,100), a move to (106,108) is
                        // exactly 10 and keeps the character, while (107,108) is about 10.63 and
                        // drops it.
                        m_CharacterBehavior = null;
                    }
                }
                else if(m_OnClickLayer == s_InteractiveLayer || m_OnClickLayer == s_Purchase)
                {
                    // Same 10-pixel rule: a drag from furniture or a safe drops both so that
                    // Release opens nothing.
                    if (Vector3.Distance(m_OnClickScreenPos, Input.mousePosition) > 10.0f)
                    {
                        m_FurnitureBehavior = null;
                        m_SafeBehavior = null;
                    }
                } 
            }

            if (i_InputType == InputType.Release)
            {
                // Camera following is restored first; each branch that opens a window turns it
                // back off.
                Singleton<CameraManager>.Instance.bFollowInput = true;

                if (m_OnClickLayer == s_PlayerLayer)
                {
                    if (Singleton<GameplayManager>.Instance.IsGameStart)
                    {
                        // Ends both path copies and puts the character back on layer 12 so the
                        // click mask can pick it again.
                        Singleton<Pathfinder>.Instance.EndPath();
                        m_CharacterBehavior.EndPath();
                        m_CharacterBehavior.gameObject.layer = s_PlayerLayer;
                    }
                    else
                    {
                        if (m_CharacterBehavior != null)
                        {
                            // The popup opens only if the camera accepts the pan target. It then
                            // pauses the game and disables detection, which also clears m_Pressed.
                            if (Singleton<CameraManager>.Instance.SetAutoPanTarget(m_CharacterBehavior._transform, 35.0f, true))
                            {
                                uint currentWindow = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.CustomizationPopup, 0, null, "Popups", 0);
                                CustomizationPopup scp = Singleton<WindowsManager>.Instance.GetWindow(currentWindow, 0) as CustomizationPopup;
                                scp.SetCharacter(m_CharacterBehavior);
                                Singleton<GameplayManager>.Instance.IsGamePaused = true;
                                DetectionEnable = false;
                                Singleton<CameraManager>.Instance.bFollowInput = false;
                                m_CharacterBehavior.LookAtCam();
                            }
                        }
                    }
                    
                }

                // For a purchase hit, furniture takes priority over a safe: the first opens the
                // color picker, the second the safe upgrade popup.
                if (m_OnClickLayer == s_Purchase)
                {
                    if (m_FurnitureBehavior != null)
                    {
                        if (Singleton<CameraManager>.Instance.SetAutoPanTarget(m_FurnitureBehavior._transform, 35.0f, true))
                        {
                            uint currentWindow = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.ColorPickerWindow, 0, null, "Windows", 0);
                            ColorPickerWindow scp = Singleton<WindowsManager>.Instance.GetWindow(currentWindow, 0) as ColorPickerWindow;
                            scp.SetColorPicker(m_FurnitureBehavior);
                            DetectionEnable = false;
                            Singleton<CameraManager>.Instance.bFollowInput = false;
                        }
                    }
                    else if(m_SafeBehavior != null)
                    {
                        if (Singleton<CameraManager>.Instance.SetAutoPanTarget(m_SafeBehavior._transform, 35.0f, true))
                        {
                            uint currentWindow = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.SafeUpgradePopup, 0, null, "Popups", 0);
                            SafeUpgradePopup scp = Singleton<WindowsManager>.Instance.GetWindow(currentWindow, 0) as SafeUpgradePopup;
                            scp.SetColorPicker(m_SafeBehavior);
                            DetectionEnable = false;
                            Singleton<CameraManager>.Instance.bFollowInput = false;
                        }
                    }
                }

                if (m_OnClickLayer == s_InteractiveLayer)//item clicked
                {
                    // Furniture still in its box opens nothing for itself and falls through to the
                    // safe check.
                    if (m_FurnitureBehavior != null && !m_FurnitureBehavior.IsInBox)
                    {
                        if (Singleton<CameraManager>.Instance.SetAutoPanTarget(m_FurnitureBehavior._transform, 35.0f, true))
                        {
                            uint currentWindow = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.ColorPickerWindow, 0, null, "Windows", 0);
                            ColorPickerWindow scp = Singleton<WindowsManager>.Instance.GetWindow(currentWindow, 0) as ColorPickerWindow;
                            scp.SetColorPicker(m_FurnitureBehavior);
                            DetectionEnable = false;
                            Singleton<CameraManager>.Instance.bFollowInput = false;
                        }
                    }
                    else if (m_SafeBehavior != null)
                    {
                        if (Singleton<CameraManager>.Instance.SetAutoPanTarget(m_SafeBehavior._transform, 35.0f, true))
                        {
                            uint currentWindow = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.SafeUpgradePopup, 0, null, "Popups", 0);
                            SafeUpgradePopup scp = Singleton<WindowsManager>.Instance.GetWindow(currentWindow, 0) as SafeUpgradePopup;
                            scp.SetColorPicker(m_SafeBehavior);
                            DetectionEnable = false;
                            Singleton<CameraManager>.Instance.bFollowInput = false;
                        }
                    }
                }
                
                // Cleared so the next gesture starts with no target.
                m_OnClickLayer = -1;
            }
        }
    }

    /// <summary>
    /// Cached at Click time; cleared by a drag past 10 pixels or by a second touch.
    /// </summary>
    private CharacterBehavior m_CharacterBehavior;

    private FurnitureBehavior m_FurnitureBehavior;
    private SafeBehavior m_SafeBehavior;

	void OnDrawGizmos() {
        // Marks m_3DPressedPos in the scene view with a 0.1-unit wire sphere.
        Gizmos.DrawWireSphere(m_3DPressedPos, 0.1f);
	}
}
