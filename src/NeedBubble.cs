/*
 * Pins a HUD bubble over a world target. Each LateUpdate projects the target, plus two offsets,
 * through the gameplay camera to the screen and then through the HUD camera back into HUD space.
 * PushNeed sets the target and picks the icon and background for the need type, and it has to run
 * before the first LateUpdate reads the target. A Destination need switches to an arrow that
 * AccurateDestination recolors. HudTap raises the tapped bubble's panel above the HUD's previous
 * top bubble, and Remove plays the out animation before destroying the object.
 */
using UnityEngine;

public class NeedBubble : MonoBehaviour 
{
	private Transform _transform;
	private Transform _oTarget;
	/// <summary>
	/// Extra offset known only to this class: PushNeed resets it to zero on each call and shifts it
	/// only for Pool destinations.
	/// </summary>
	private Vector3 _oPrivateOffset=Vector3.zero;
	private Camera _WorldCam;
	private Camera _HudCam;
	private UIButton _UIButton;
	
	public Vector3 _oOffset;

	private Vector3 oWorldPos;
	private Vector3 oScreenPos;
	private Vector3 oLastPos;

	public UISprite m_BgSprite;
	public UISprite m_IcoSprite;
	public UISprite m_IcoArrowSprite;

	// Depth
	private UIPanel m_UIPanel;
	/// <summary>
	/// Back depth. The tapped bubble is lifted to -10 and the previous top bubble returns here.
	/// </summary>
	private int mDepth = -20;
	
	public GameObject m_Ico;
	public GameObject m_IcoArrow;
	public GameObject m_IcoCoin;
	
	// Animation
	private Animation m_Animation;
	private bool m_Removing = false;
	
	private CharacterBehavior m_Character;
	private ItemsManager.TYPE m_NeedType;

	/// <summary>
	/// Keeps mDepth and the panel's depth equal. The setter needs m_UIPanel, which Awake fetches.
	/// </summary>
	public int Depth
    {
        get { return mDepth; }
        set 
		{ 
			mDepth = value;
			m_UIPanel.depth = mDepth;
		}
    }

	void Awake()
	{
		m_Animation = GetComponent<Animation>();
		
		_transform = transform;
		_UIButton = gameObject.GetComponent<UIButton>();
		
		// Get HUD Camera
  		_HudCam = Singleton<WindowsManager>.Instance.GetDisplayInfoByIndex(0, false).m_Camera;
        _WorldCam = Singleton<GameplayManager>.Instance.m_GameplayCam.GetComponent<Camera>();
		
		m_UIPanel = gameObject.GetComponent<UIPanel>();
		// Matches mDepth's starting value of -20, so the property and the panel agree before any
		// tap.
		m_UIPanel.depth = -20;
	}
	
	// Use this for initialization
	void Start () 
	{
		m_Animation.Play("NeedBubbleIN");
	}
	
	/// <summary>
	/// Two paths destroy the object: Update does it once the OUT animation stops playing, and the
	/// Invoke does it after 2 seconds, whichever comes first.
	/// </summary>
	public void Remove() 
	{
		m_Animation.Play("NeedBubbleOUT");
		m_Removing = true;
		Invoke("DestroyObject", 2);
	}
	
	void Update()
	{
		// Checked every frame, so destruction follows the first frame in which the animation has
		// stopped.
		if (m_Removing == true)
		{
			// Animation complete ?
			if(m_Animation.isPlaying == false)
			{
				GameObject.Destroy(gameObject);
			}
		}
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// refresh position
		oWorldPos = _WorldCam.WorldToScreenPoint(_oTarget.position + _oOffset + _oPrivateOffset);
        // The screen point keeps the gameplay camera's depth in z, and the HUD camera turns that
        // point into a world position in HUD space.
        oScreenPos = _HudCam.ScreenToWorldPoint(oWorldPos);
        _transform.position = oScreenPos;
		 
		 // z is => 0
		oLastPos = _transform.localPosition;
  		// Zeroing local z keeps the bubble on its parent's plane whatever depth the projection
  		// produced.
  		oLastPos.z = 0.0f;
  		_transform.localPosition = oLastPos;
	}

	/// <summary>
	/// Only affects Destination bubbles. The arrow turns green when accurate and otherwise goes
	/// back to the big arrow that PushNeed sets.
	/// </summary>
	public void AccurateDestination(bool bAccurate)
	{
	
		if(m_NeedType != ItemsManager.TYPE.Destination)
		{
			return;
		}
		if(bAccurate)
		{
			m_IcoArrowSprite.spriteName = "icoArrowGreen";
		}
		else
		{
			m_IcoArrowSprite.spriteName = "icoArrow_Big";
		}
	}

	// Manage Overlap
	public void HudTap()
    {
		// Put the old need in back
		if(HUDWindow.Instance.TopNeedBubble != null)
		{
			// The old top bubble drops to -20 before this one takes -10, so the newly tapped
			// bubble draws in front of the last tapped one.
			HUDWindow.Instance.TopNeedBubble.Depth = -20;
		}
		
        HUDWindow.Instance.TopNeedBubble = this;
		Depth = -10;
    }

	/// <summary>
	/// Every call first resets the icon objects to the plain icon on a green background, so each
	/// need starts from the same state. Types without a case keep whatever icon sprite was set
	/// before.
	/// </summary>
	public void PushNeed(Transform _Target, ItemsManager.TYPE _ItemType, CharacterBehavior _Character)
	{
		m_Character = _Character;
		
		m_IcoArrow.SetActive(false);
		m_IcoCoin.SetActive(false);
		m_Ico.SetActive(true);
		m_BgSprite.spriteName = "bubbleGreen";
		
		_oTarget = _Target;
		_oPrivateOffset = Vector3.zero;
		m_NeedType = _ItemType;
		
		FurnitureBehavior OutFurnitureBehavior;
		
		switch(_ItemType)
		{
			case ItemsManager.TYPE.Bath:
				m_IcoSprite.spriteName="icoBath";
			break;
			case ItemsManager.TYPE.Pool:
				m_IcoSprite.spriteName="icoPool";
			break;
			case ItemsManager.TYPE.BathroomSink:
				m_IcoSprite.spriteName="icoMirror";
			break;
			case ItemsManager.TYPE.Bed:
				m_IcoSprite.spriteName="icoBed";
			break;
			case ItemsManager.TYPE.Bike:
				m_IcoSprite.spriteName="icoElliptical";
			break;
			case ItemsManager.TYPE.BookShelf:
				m_IcoSprite.spriteName="icoBookcase";
			break;
			case ItemsManager.TYPE.DeskTV:
				m_IcoSprite.spriteName="icoTV";
			break;
			case ItemsManager.TYPE.DiningTable:
				m_IcoSprite.spriteName="icoDiningTable";
			break;
			case ItemsManager.TYPE.Elastic:
				m_IcoSprite.spriteName="icoElastics";
			break;
			case ItemsManager.TYPE.Expresso:
				m_IcoSprite.spriteName="icoEspresso";
			break;
			case ItemsManager.TYPE.Fridge:
				m_IcoSprite.spriteName="icoFridge";
			break;
			case ItemsManager.TYPE.Outfit:
				m_IcoSprite.spriteName="icoDressingRoom";
			break;
			case ItemsManager.TYPE.Oven:
				m_IcoSprite.spriteName="icoStove";
			break;
			case ItemsManager.TYPE.PatioChair_1:
				m_IcoSprite.spriteName="icoPatioChairs";
			break;
			case ItemsManager.TYPE.PatioChair_2:
				m_IcoSprite.spriteName="icoParasolTable";
			break;
			case ItemsManager.TYPE.Shower:
				m_IcoSprite.spriteName="icoShower";
			break;
			case ItemsManager.TYPE.SinkCounter:
				m_IcoSprite.spriteName="icoSink";
			break;
			case ItemsManager.TYPE.Sofa_1:
				m_IcoSprite.spriteName="icoBigCouch";
			break;
			case ItemsManager.TYPE.Sofa_2:
				m_IcoSprite.spriteName="icoSmallCouch";
			break;
			case ItemsManager.TYPE.Weight:
				m_IcoSprite.spriteName="icoWeight";
			break;
			// No item: a tap icon on a pink background.
			case ItemsManager.TYPE.none:
				m_IcoSprite.spriteName="icoTap";
				m_BgSprite.spriteName = "bubblePink";
			break;
			// Reward hides the item icon and shows the coin on a yellow background.
			case ItemsManager.TYPE.Reward:
				m_Ico.SetActive(false);
				m_IcoCoin.SetActive(true);
				m_BgSprite.spriteName = "bubbleYellow";
			break;
			case ItemsManager.TYPE.Stereo:
				m_IcoSprite.spriteName = "icoStereo";
			break;
			case ItemsManager.TYPE.Flower:
				m_IcoSprite.spriteName = "icoFlowers";
			break;
			case ItemsManager.TYPE.Garden:
				m_IcoSprite.spriteName = "icoFlowers";
			break;
			case ItemsManager.TYPE.Destination:
				m_Ico.SetActive(false);
				m_IcoArrow.SetActive(true);
				m_IcoArrowSprite.spriteName = "icoArrow_Big";
				// With a transparent background and a disabled button, only the arrow shows and
				// the bubble can't be tapped.
				m_BgSprite.alpha = 0;
				_UIButton.enabled = false;
			
				OutFurnitureBehavior = _Target.GetComponent<FurnitureBehavior>();
				// Pool targets move the arrow 10 units along -x and 15 along -z in world space,
				// before projection.
				if(OutFurnitureBehavior != null && OutFurnitureBehavior._ItemType == ItemsManager.TYPE.Pool)
				{
					_oPrivateOffset.x -= 10;
					_oPrivateOffset.z -= 15;
				}
			break;
			
			case ItemsManager.TYPE.Car:
				m_IcoSprite.spriteName = "icoCar";
			break;
			
		}
	}
	
	/// <summary>
	/// Forwards the tap to the character given to PushNeed. Nothing happens before then or when
	/// that character is null.
	/// </summary>
	public void Tap()
	{
		if(m_Character != null)
		{
			m_Character.TapNeed();
		}
	}

	/// <summary>
	/// Called by name through Invoke from Remove.
	/// </summary>
	private void DestroyObject() 
	{
		GameObject.Destroy(gameObject);
	}
}
