/*
 * Drives the scene camera: an opening orbit, then drag-to-rotate or edge-following, pinch zoom,
 * and short fly-ins toward selected objects. LateUpdate runs the orbit until it finishes. After
 * that it picks a rotation mode, then either flies toward an auto-pan target or drifts back to the
 * starting position. Every frame it then applies zoom and clamps the angles. FOV and the zoom
 * percentage it produces feed the angle limits and the audio listener offset. SetAutoPanTarget
 * only accepts a request once the camera is back at its origin, which the bArrive flag tracks.
 */
using UnityEngine;

public class CameraManager : Singleton<CameraManager>
{
	[HideInInspector]
	public Camera OutlineCam;
	
	/// <summary>
	/// Field-of-view range in degrees; pinch and auto zoom are both clamped into it.
	/// </summary>
	public float mMaxFOV 			= 75.0f;
	public float mMinFOV 			= 30.0f;
	
	/// <summary>
	/// Yaw limits: the base angle plus or minus a spread that widens as the camera zooms in (see
	/// DetectBounds).
	/// </summary>
	public float mBaseYAngle		= 90.0f;
	public float mMinYAngleDiff		= 45.0f;
	public float mMaxYAngleDiff		= 45.0f;
	
	public float mBaseXAngle 		= 35.0f;
	public float mMinXAngleDiff		= 15.0f;
	public float mMaxXAngleDiff		= 5.0f;
	
	public bool bFollowInput 		= true;
	/// <summary>
	/// Width in screen pixels of the border band that triggers edge scrolling in FollowTarget.
	/// </summary>
	public float mScrollEdgeZone	= 150.0f;
	public float mScrollEdgeSpeed	= 0.005f;

	
	private float mPercentFOV;
	private float mZoomSpeed		= 3.5f;
	private float mCurrentZoom 		= 60.0f;
	private float mSmoothing;
	private float mSmoothStart = 50f;
	
	
	private Transform _transform;	
	private Vector3 mCurrentEulerAngle = Vector3.zero;
	private bool m_Pressed;
	private Vector3 mLastInput = Vector3.zero;

	private Transform mTarget;
	private bool bScrollEdgeUpPossible;
	private bool bScrollEdgeDownPossible;
	private bool bScrollEdgeLeftPossible;
	private bool bScrollEdgeRightPossible;
	
	private Transform mAutoPanTarget;
	public 	Transform mListenerZoom;
	private Camera mCamera;
	private float mAutoZoom 		= 50.0f;
	private bool bCompleteZoom;
		
	private Vector3 oPanTargetPos = Vector3.zero;
	
	private Vector3 oOriginPos;
	private Vector3 oDestinationPos;
	private Vector3 oTweenPos;
	
	private bool bArrive = true;
	
	private Vector3 oPersonal_CloseUpModifier = Vector3.zero;
	
	//intro
	private Vector3 oIntroPos;
	private float mIntroWAIT 		= 4f;
	
	private float m_RotateHeight 	= 20f;
	private float m_RotationTODO 	= 200f;
	private float mRotateTODO 		= 0f;
	private Vector3 m_RotateAround 	= new Vector3(90.0f,20.0f, -75.0f);
	private float mRotateSPEED 		= 90f;
	private float mAdded_Y = -50f;
	private float EaseInOut = 0.1f;
	private bool bIntro;
	private bool bIntroStart;
	
	public float mListenerModifier 	= 10f;
	private Vector3 mListenerPos = Vector3.zero;
	
	private float mScreenFactor = 1f;
	
	/// <summary>
	/// Places the camera mAdded_Y (50 units) below its scene position so the intro can raise it
	/// back; oOriginPos keeps the scene position as the home point.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		mCamera 				= GetComponent< Camera >();
		_transform 				= transform;
		
		oOriginPos 				= _transform.position;
		
		oIntroPos 				= _transform.position;
		oIntroPos.y 			= oOriginPos.y + mAdded_Y;
		
		_transform.position 	= oIntroPos;
		
		mScreenFactor 			= 1f;
	}
	
	/// <summary>
	/// Swings the camera back by the full intro rotation around the pivot so the intro's forward
	/// rotation ends where it started; input stays off until the intro ends.
	/// </summary>
	void Start ()
	{
		InputManager.Instance.DetectionEnable = false;
		
		_transform.RotateAround(m_RotateAround, Vector3.up, -m_RotationTODO);
		_transform.LookAt(m_RotateAround);
		
		mRotateTODO 			= 0f;
	}
	

	
	/// <summary>
	/// Arms the intro; LateUpdate does the rotation after the wait.
	/// </summary>
	public void StartIntro()
	{
		mRotateTODO = m_RotationTODO;
		bIntroStart = true;
	}
	
	
	void LateUpdate ()
	{	
		if(bIntro)
		{
			if(bFollowInput)
				FollowInput();	
			else
			{
				if(mTarget != null)
				{
					mAutoPanTarget = null;
					FollowTarget();
				}
			}
			
			if(mAutoPanTarget != null)
			{
				if(mCurrentZoom > mAutoZoom)
					mCurrentZoom -= mZoomSpeed * Time.deltaTime * 10;
				if(bCompleteZoom)
					MoveToPosA();
				AutoPanTarget();
			}
			else
			{
				MoveToPosB();
			}
			
			DetectZoom();
			if(!bCompleteZoom)
				DetectBounds();
		}
		else if(bIntroStart)
		{
			// Progress p runs from 1 down to 0. The speed factor is p+0.1 below the halfway point
			// and 1.1-p above it, so it peaks at 0.6 at p=0.5 and eases to 0.1 at both ends, e.g.
			// p=0.8 or p=0.2 gives 0.3.
			float mPourcentDIVs = mRotateTODO / m_RotationTODO;
			float mResultEaseInDone = 0f;
			if(mPourcentDIVs > 0.5f)
				mResultEaseInDone = mPourcentDIVs - 0.5f;
			EaseInOut = (mPourcentDIVs - (mResultEaseInDone*2f))+0.1f;
			
			
			// A click or touch skips the remaining wait and speeds the orbit up to 360 degrees per
			// second.
			if(Input.GetMouseButtonDown(0) || Input.touchCount > 0)
			{
				mIntroWAIT = 0f;
				mRotateSPEED = 360f;
			}
			
			if(mIntroWAIT <= 0f)
			{
				if(mRotateTODO > 0)
				{		
					mRotateTODO -= mRotateSPEED * Time.deltaTime * EaseInOut;
					
					//height
					oIntroPos = _transform.position;
					// Height rises linearly with progress, from 50 below origin at p=1 to origin
					// at p=0, while the pivot drops from 20 to 0.
					oIntroPos.y = oOriginPos.y + (mAdded_Y * (mRotateTODO / m_RotationTODO));
					m_RotateAround.y = 0f + m_RotateHeight * (mRotateTODO / m_RotationTODO);
					_transform.position = oIntroPos;
					
					// Intro finished: input is turned on, the camera snaps home, and the main menu
					// opens.
					if(mRotateTODO <= 0f)
					{
						InputManager.Instance.DetectionEnable = true;
						bIntro = true;
						
						_transform.position = oOriginPos;
						
						GameplayManager.Instance.ShowOutline(true);							
						WindowsManager.Instance.PushWindow(WindowID.ID.MainMenuWindow);
						
					}
					
					_transform.RotateAround(m_RotateAround, Vector3.up, mRotateSPEED * Time.deltaTime * EaseInOut);
					_transform.LookAt(m_RotateAround);
				}
			}
			else
			{
				mIntroWAIT -= Time.deltaTime;
			}
		}
	}
	
	private void FollowInput()
	{		
		// Two or more touches are left to pinch zoom, so a pinch does not also rotate the camera.
		if(Input.touchCount < 2 && !GameplayManager.Instance.IsGamePaused && InputManager.Instance.DetectionEnable)
		{
			if(Input.GetMouseButtonDown(0) && !m_Pressed)
			{
				m_Pressed = true;
				oPanTargetPos = Vector3.zero;
				mAutoPanTarget = null;
				mLastInput = Input.mousePosition;
			}
			
			if(Input.GetMouseButton(0) && m_Pressed)
			{
				// Drag deltas are scaled by 0.1 and X is inverted: dragging 20 px right gives -2,
				// turning yaw 2 degrees left.
				float mMoveX = (mLastInput.x - Input.mousePosition.x) * 0.1f;
				float mMoveY = (Input.mousePosition.y - mLastInput.y) * 0.1f;
				
				if(mMoveX != 0.0f)
				{
					moveXAxis(mMoveX);
					mAutoPanTarget = null;
				}
					
				
				if(mMoveY != 0.0f)
				{
					mAutoPanTarget = null;
					moveYAxis(mMoveY);
				}
				
				mLastInput = Input.mousePosition;
			}
			else if(Input.GetMouseButtonUp(0) || Input.touchCount == 0)
			{
				m_Pressed = false;
			}
		}
		else
		{
			m_Pressed = false;
		}
	}
	
	private void moveXAxis(float _MoveX)
	{
		mCurrentEulerAngle = _transform.localEulerAngles;
		mCurrentEulerAngle.y += _MoveX * mScreenFactor;
		
		_transform.localEulerAngles = mCurrentEulerAngle;
	}
	
	private void moveYAxis(float _MoveY)
	{
		
		mCurrentEulerAngle = _transform.localEulerAngles;
		mCurrentEulerAngle.x += _MoveY * mScreenFactor;
		_transform.localEulerAngles = mCurrentEulerAngle;
	}
	
	private void FollowTarget()
	{		
		// Each edge only scrolls once its flag is armed, and a flag arms when the target is seen
		// outside that edge band. A target that starts near an edge right after SetTarget
		// therefore does not scroll until it first leaves the band. Example: zone 150, speed
		// 0.005, target at x=50 gives a yaw step of (50-150)*0.005 = -0.5.
		Vector3 viewportPos = mCamera.WorldToScreenPoint(mTarget.transform.position);
		if(viewportPos.x < mScrollEdgeZone && bScrollEdgeLeftPossible) {			
			moveXAxis((viewportPos.x - mScrollEdgeZone) * mScrollEdgeSpeed);
		} else if(viewportPos.x > mScrollEdgeZone) {
			bScrollEdgeLeftPossible = true;
		}
		
		if(viewportPos.x > Screen.width - mScrollEdgeZone && bScrollEdgeRightPossible) {
			moveXAxis((viewportPos.x - (Screen.width - mScrollEdgeZone)) * mScrollEdgeSpeed);
		} else if(viewportPos.x < Screen.width - mScrollEdgeZone) {
			bScrollEdgeRightPossible = true;
		}
		
		if(viewportPos.y < mScrollEdgeZone && bScrollEdgeDownPossible) {
			moveYAxis((mScrollEdgeZone - viewportPos.y) * mScrollEdgeSpeed);
		} else if(viewportPos.y > mScrollEdgeZone) {
			bScrollEdgeDownPossible = true;
		}
		
		if(viewportPos.y > Screen.height - mScrollEdgeZone && bScrollEdgeUpPossible) {
			moveYAxis((Screen.height - mScrollEdgeZone - viewportPos.y) * mScrollEdgeSpeed);
		} else if(viewportPos.y < Screen.height - mScrollEdgeZone) {
			bScrollEdgeUpPossible = true;
		}
	}
	
	private void AutoPanTarget()
	{		
		// Eases the rotation toward the stored pan point by a fraction of 3.5*deltaTime each
		// frame.
		Quaternion _Rotation = Quaternion.LookRotation(oPanTargetPos - _transform.position);
		_transform.rotation = Quaternion.Lerp(_transform.rotation, _Rotation, mZoomSpeed * Time.deltaTime);
	}
	
	
	private void DetectZoom()
	{
		// Pinch zoom is ignored while a fly-in or return is in progress (bArrive false).
		if(!GameplayManager.Instance.IsGamePaused && InputManager.Instance.DetectionEnable && bArrive)
		{
			float mMagnitudeCap 	= 1f;
			float mMagnitudeModifier= 1f;
			
			if(Input.touchCount >= 2)
			{
				Touch firstTouch = Input.GetTouch(0);
				Touch secondTouch = Input.GetTouch(1);
				// Current finger distance minus last frame's distance: positive when spreading,
				// which lowers FOV (zooms in). Changes within one pixel are ignored.
				float touchDeltaMag = (firstTouch.position - secondTouch.position).magnitude - (firstTouch.position - firstTouch.deltaPosition - (secondTouch.position - secondTouch.deltaPosition)).magnitude;
				
				if(touchDeltaMag < -mMagnitudeCap)
					mCurrentZoom -= Time.deltaTime * mZoomSpeed * touchDeltaMag * mMagnitudeModifier * mScreenFactor;
				
				if(touchDeltaMag > mMagnitudeCap)
					mCurrentZoom -= Time.deltaTime * mZoomSpeed * touchDeltaMag * mMagnitudeModifier * mScreenFactor;
				
				mAutoPanTarget = null;
				oPersonal_CloseUpModifier = Vector3.zero;
			}
		}
		// The clamp and FOV copy run every frame, so auto zoom and pinch both stay in range and
		// the outline camera keeps the same FOV.
		mCurrentZoom = Mathf.Clamp(mCurrentZoom, mMinFOV, mMaxFOV);
		mCamera.fieldOfView =mCurrentZoom ;
		if(OutlineCam != null)
		{
			OutlineCam.fieldOfView = mCamera.fieldOfView;
		}
		// 0 at the narrowest FOV and 1 at the widest, e.g. FOV 60 gives 30/45 = 0.667. The
		// listener then moves (1-0.667)*10 = 3.33 forward.
		mPercentFOV = ((mCurrentZoom - mMinFOV) / (mMaxFOV - mMinFOV));
		
		if(mAutoPanTarget == null)
			mListenerPos.z = (1f-mPercentFOV) * mListenerModifier;
		else
			mListenerPos.z = 0f;
		
		// mListenerZoom is read every frame, so it has to be assigned.
		mListenerZoom.localPosition = mListenerPos;
	}
	
	
	
	private void DetectBounds()
	{
		// At the widest FOV the limits collapse onto the base angles. At the narrowest, yaw spans
		// 45..135 and pitch 20..40. At p=0.667, yaw spans 75..105 and pitch 30..36.7.
		float mMaxYAngle = mBaseYAngle + ((1.0f - mPercentFOV) * mMaxYAngleDiff);
		float mMinYAngle = mBaseYAngle - ((1.0f - mPercentFOV) * mMinYAngleDiff);
		
		float mMaxXAngle = mBaseXAngle + ((1.0f - mPercentFOV) * mMaxXAngleDiff);
		float mMinXAngle = mBaseXAngle - ((1.0f - mPercentFOV) * mMinXAngleDiff);
		
		mCurrentEulerAngle = _transform.localEulerAngles;

		
		// Roll is always forced to zero.
		mCurrentEulerAngle.z = 0.0f;		
		
		if(mCurrentEulerAngle.x < mMinXAngle)
			mCurrentEulerAngle.x = mMinXAngle;
		else if(mCurrentEulerAngle.x > mMaxXAngle)
			mCurrentEulerAngle.x = mMaxXAngle;
		
		if(mCurrentEulerAngle.y < mMinYAngle)
			mCurrentEulerAngle.y = mMinYAngle;
		else if(mCurrentEulerAngle.y > mMaxYAngle)
			mCurrentEulerAngle.y = mMaxYAngle;
		
		_transform.localEulerAngles = mCurrentEulerAngle;
	}
	
	
	/// <summary>
	/// Flies toward a point offset from the target: 18 up, 45 along -x, and z moved by a tenth of
	/// the gap between origin and target. Any per-object close-up offset is added on top.
	/// </summary>
	private void MoveToPosA()
	{
		oDestinationPos = mAutoPanTarget.transform.position;
		oDestinationPos.y += 18f;
		oDestinationPos.x -= 45f;
		oDestinationPos.z += (oOriginPos.z - mAutoPanTarget.transform.position.z) / 10f;
		
		if(oPersonal_CloseUpModifier != Vector3.zero)
		{
			oDestinationPos += oPersonal_CloseUpModifier;
		}
		
		oTweenPos = Vector3.Lerp(_transform.position, oDestinationPos,
			Time.deltaTime * mZoomSpeed);
		_transform.position = oTweenPos;
	}
	
	private void MoveToPosB()
	{
		// Returns home only after a fly-in; the camera snaps within 1 unit and sets bArrive, which
		// re-enables pinch zoom and new auto-pan requests.
		if(!bArrive)
		{
			oTweenPos = Vector3.Lerp(_transform.position, oOriginPos,
				Time.deltaTime * mZoomSpeed);
			_transform.position = oTweenPos;
			
			if(Vector3.Distance(oOriginPos, _transform.position) < 1f)
			{
				_transform.position = oOriginPos;
				bArrive = true;
			}
			
			if(oPanTargetPos != Vector3.zero)
			{
				AutoPanTarget();
			}
		}
	}
	
	/// <summary>
	/// Called by name through Invoke; clearing the target makes LateUpdate start the return trip in
	/// MoveToPosB.
	/// </summary>
	public void StopAutoPanTarget()
	{
		mAutoPanTarget = null;
		bCompleteZoom = false;
		oPersonal_CloseUpModifier = Vector3.zero;
	}
	
	/// <summary>
	/// Disarms all four edges so the new target must leave each edge band before it can scroll
	/// there.
	/// </summary>
	public void SetTarget(Transform _Target)
	{
		mTarget = _Target;
	
		bScrollEdgeUpPossible = false;
		bScrollEdgeDownPossible = false;
		bScrollEdgeLeftPossible = false;
		bScrollEdgeRightPossible = false;
	}
	
	
	/// <summary>
	/// Returns false and does nothing while the camera is away from home. The look point is raised
	/// 5 units for characters and 7.5 otherwise. An _AutoZoom of -1 keeps the previous zoom. Any
	/// earlier stop timer is cancelled so it cannot cut this pan short. Without _CompleteZoom the
	/// pan ends after 3 seconds; with it, the camera also moves in and stays until
	/// StopAutoPanTarget runs.
	/// </summary>
	public bool SetAutoPanTarget(Transform _Target, float _AutoZoom, bool _CompleteZoom)
	{
		if(bArrive)
		{
			mAutoPanTarget = _Target;
			oPanTargetPos = _Target.position;
			
			if(_Target.GetComponent<CharacterBehavior>() != null)
			{
				oPanTargetPos.y += 5.0f;
			}
			else
			{
				oPanTargetPos.y += 7.5f;
			}
			bArrive = false;
			
			FurnitureBehavior mScript = _Target.GetComponent< FurnitureBehavior >();
			if(mScript != null)
			{
				oPersonal_CloseUpModifier = mScript.m_CloseUpCam_Modifier;
			}
			else
			{
				SafeBehavior mScript1 = _Target.GetComponent< SafeBehavior>();
				if(mScript1 != null)
				{
					oPersonal_CloseUpModifier = mScript1.m_CloseUpCam_Modifier;
				}
			}
			
			if(_AutoZoom != -1)
				mAutoZoom = _AutoZoom;
			CancelInvoke("StopAutoPanTarget");
			
			if(_CompleteZoom)
			{
				bCompleteZoom = true;
			}
			else
			{
				Invoke("StopAutoPanTarget" , 3.0f);
			}
			return(true);
		}
		return(false);
	}
}
