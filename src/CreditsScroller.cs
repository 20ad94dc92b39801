/*
 * Scrolls the attached label upward through its panel's box collider area, wrapping to the start
 * after each full pass. Start measures the label and window once, then Update advances a 0–1
 * fraction and repositions the label each frame.
 */
using UnityEngine;

public class CreditsScroller : MonoBehaviour {

	private UILabel oTextLabel;

	private float mTextSize;
	private float mWindowSize;
	private float mScrollPercent = 0.0f;

	private Vector2 mCenterPos = Vector2.zero;
	private Vector3 mTextPos = Vector3.zero;

	private Transform _transform;

	/// <summary>
	/// Fraction of a full pass per second, so one pass takes 20 seconds.
	/// </summary>
	private float mScrollSpeed = 0.05f;

	// Use this for initialization
	void Start () {
		oTextLabel = this.GetComponent<UILabel>();
		mTextSize = (oTextLabel.height * this.transform.localScale.y);
		Debug.Log ("mTextSize : " + mTextSize);
		mWindowSize = (oTextLabel.panel.GetComponent< Collider >() as BoxCollider).size.y;
		mCenterPos = (oTextLabel.panel.GetComponent< Collider >() as BoxCollider).center;

		_transform = this.transform;

		mTextPos.z = _transform.localPosition.z;

		SetScrollPos();
	}

	void SetScrollPos()
	{
		// With text 200 and window 100, the offset runs from -150 at 0 to +150 at 1, taking the
		// label from below the window to above it.
		float fBegin = -((mTextSize / 2.0f) + (mWindowSize / 2.0f));

		float fCurrentScrollPos = (mTextSize + mWindowSize) * mScrollPercent;

		mTextPos.y = fBegin + fCurrentScrollPos + mCenterPos.y;

		_transform.localPosition = mTextPos;
	}

	void Update () {
		mScrollPercent += (mScrollSpeed * Time.deltaTime);
		if( mScrollPercent > 1.0f )
		{
			// Any overshoot is dropped rather than carried into the next pass.
			mScrollPercent = 0.0f;
		}

		SetScrollPos();
	}
}
