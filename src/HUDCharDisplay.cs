/*
 * Toggles an alert icon that shows whether something needs interaction; Awake hides the icon so it
 * starts off.
 */
using UnityEngine;

public class HUDCharDisplay : MonoBehaviour
{
	public GameObject 	m_AlertIcon;

	void Awake()
	{
		m_AlertIcon.SetActive (false);
	}

	public void NeedInteraction( bool _inNeed)
	{
		m_AlertIcon.SetActive (_inNeed);	
	}
}
