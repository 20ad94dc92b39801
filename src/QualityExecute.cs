/*
 * When bAnimator is set on a low-end device, Awake disables this object's Animator if one exists.
 */
using UnityEngine;

public class QualityExecute : MonoBehaviour 
{
	public bool bAnimator;
	
	void Awake()
	{
		if(bAnimator == true)
		{
			if(Singleton<QualityManager>.Instance.IsLowEndDevice() == true)
			{
				if(gameObject.GetComponent<Animator>() != null)
					gameObject.GetComponent<Animator>().enabled = false;
			}
		}
	}
}
