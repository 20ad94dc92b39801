/*
 * Holds the character list and a kiss cooldown: once bCanKiss is cleared, Update counts unpaused
 * game time and re-enables kissing after mTimeBetweenKiss seconds. Game completion resets the
 * cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterManager : Singleton<CharacterManager>
{
	[HideInInspector]
	public List< CharacterBehavior > oCharList = new List<CharacterBehavior>();
	
	[HideInInspector]
	public float mTimeDONE;
	[HideInInspector]
	public bool bCanKiss = true;
	
	public float mTimeBetweenKiss = 20f;
	
	// Use this for initialization
	void Start ()
	{
		GameplayManager.Instance.m_CallbackGameCompleted += GameComplete;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!GameplayManager.Instance.IsGamePaused && GameplayManager.Instance.IsGameStart)
		{
			if(bCanKiss == false)
			{
				mTimeDONE += Time.deltaTime;
				if(mTimeDONE > mTimeBetweenKiss)
				{
					mTimeDONE = 0f;
					
					bCanKiss = true;
				}
			}
		}
	}
	
	public void GameComplete()
	{
		mTimeDONE = 0;
		bCanKiss = true;
	}
	
	/// <summary>
	/// Linear search by mCharacterIndex; returns null when no character matches.
	/// </summary>
	public CharacterBehavior GetCharacter(int _index)
	{
		for(int i = 0 ; i < oCharList.Count ; i++)
		{
			if(oCharList[i].mCharacterIndex == _index)
			{
				return(oCharList[i]);
			}
		}
		
		return(null);
		
	}

}
