/*
 * A HUD bubble that follows a world transform the same way NeedBubble does and shows the coin
 * count in a safe. PushTarget has to set the target before LateUpdate runs. UpdateCoins shows or
 * hides the bubble only when the count moves between zero and non-zero, and it swaps the label and
 * background when maxed.
 */
using UnityEngine;

public class SafeBubble : MonoBehaviour 
{
	private Transform _transform;
	private Transform _oTarget;
	private Camera _WorldCam;
	private Camera _HudCam;
	public Vector3 _oOffset=Vector3.zero;
	
	private Vector3 oWorldPos;
	private Vector3 oScreenPos;
	private Vector3 oLastPos;

	public UILabel m_Coin_Blue;
	public UILabel m_Maxed;
	public UISprite m_SpriteBG;
	
	/// <summary>
	/// Tracks the last animation played, so show and hide run only on a change.
	/// </summary>
	private bool m_Showed = false;

	void Awake()
	{
		
		_transform = transform;
		
		// Get HUD Camera
  		_HudCam = Singleton<WindowsManager>.Instance.GetDisplayInfoByIndex(0, false).m_Camera;
        _WorldCam = Singleton<GameplayManager>.Instance.m_GameplayCam.GetComponent<Camera>();
	}
	
	public void Show(bool _show)
	{
		m_Showed = _show;
		
		if(_show == false)
		{
			GetComponent<Animation>().Play("ButtonSizeOUT");
		}
		else
		{
			GetComponent<Animation>().Play("ButtonSizeIN");
		}
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// refresh position
		oWorldPos = _WorldCam.WorldToScreenPoint(_oTarget.position + _oOffset);
        // This projects world to screen to HUD, with local z flattened afterward.
        oScreenPos = _HudCam.ScreenToWorldPoint(oWorldPos);
        _transform.position = oScreenPos;
		 
		 // z is => 0
		oLastPos = _transform.localPosition;
  		oLastPos.z = 0.0f;
  		_transform.localPosition = oLastPos;
	}
	
	public void PushTarget(Transform _Target)
	{
		_oTarget = _Target;
	}
	
	public void UpdateCoins(bool _maxed, int _coin)
	{
		// Going from 3 coins to 0 hides the bubble, going from 0 to 1 shows it, and going from 1
		// to 2 plays nothing.
		if(_coin  == 0 && m_Showed == true)
		{
			Show(false);
		}
		else if(_coin != 0 && m_Showed == false)
		{
			Show(true);
		}
		
		// When maxed, a localized maxed label appears on pink; otherwise the label is cleared and
		// the background is green.
		if(_maxed == true)
		{
			m_Coin_Blue.text = _coin.ToString();
			m_Maxed.text = Singleton<LocalizationManager>.Instance.GetString("ID_Shop_Maxed");
			m_SpriteBG.spriteName = "bubblePink";
		}
		else
		{
			m_Maxed.text = string.Empty;
			m_Coin_Blue.text = _coin.ToString();
			m_SpriteBG.spriteName = "bubbleGreen";
		}
	}
}
