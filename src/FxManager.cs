/*
 * Keeps a set of effect animations and hides every one of them whenever the gameplay manager
 * signals a day cycle or game completion.
 */
using UnityEngine;
using System.Collections.Generic;

public class FxManager : MonoBehaviour 
{
	
	private static FxManager m_Instance;
	public static FxManager Instance
	{
		get
		{
	    	return m_Instance;
	  	}
	}
	
	#region variables
	public List< Animation > _mFxList;
	private Transform _transform;
	
	#endregion

	#region Unity Method
	void Awake()
	{
		m_Instance = this;
		_transform = transform;
	}
	
	void Start() 
	{
		GameplayManager.Instance.m_CallbackDayCycle += DayCycle;
		GameplayManager.Instance.m_CallbackGameCompleted += DayCycle;
	}
	
	/// <summary>
	/// Unsubscribes only if the gameplay manager still exists, since it may be torn down first.
	/// </summary>
	void OnDestroy()
	{
		if(!GameplayManager.IsDestroyed())
		{
			GameplayManager.Instance.m_CallbackDayCycle -= DayCycle;
			GameplayManager.Instance.m_CallbackGameCompleted -= DayCycle;
		}
		
	}
	#endregion
	
	public void DayCycle()
	{
		foreach(Animation _anim in _mFxList)
		{
			_anim.gameObject.SetActive(false);
		}
	}
}
