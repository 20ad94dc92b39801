/*
 * Derives the house level from the furniture count and raises events when it changes. The level is
 * recomputed at start and on each furniture change. Outside the start pass, it also unlocks friend
 * characters allowed by that level.
 */
using UnityEngine;
using System.Collections.Generic;


public class HouseLevelManager : MonoBehaviour 
{
	public delegate void CallbackLevelChange();
	public CallbackLevelChange m_CallbackLevelChange;
	public CallbackLevelChange m_CallbackLevelUP;
	
	#region SINGLETON PATTERN
	private static HouseLevelManager m_Instance;
	public static HouseLevelManager Instance
	{
		get
		{
	    	return m_Instance;
	  	}
	}
	#endregion
	
	#region variables
	public List<HouseLevelData> m_HouseLevelData;
	
	private int m_CurrentHouseLevel;
	public int CurrentLevelHouse
	{
		get{ return m_CurrentHouseLevel;}
	}
	
	public HouseLevelData CurrentLevelHouseData
	{
		get{ return m_HouseLevelData[m_CurrentHouseLevel];}
	}

	public HouseLevelData GetLevelData(int _level)
	{
		return m_HouseLevelData[_level];
	}
	#endregion
	
	#region Unity Method
	void Awake()
	{
		m_Instance = this;
	}
	
	void Start()
	{
		ProgressionManager.Instance.m_CallbackFurnitureAddChange += FurnitureAddedChanged;
		CalculHouseLevel(true);
	}
	
	void OnDestroy()
	{
		m_Instance = null;
		if(!ProgressionManager.IsDestroyed())
		{
			ProgressionManager.Instance.m_CallbackFurnitureAddChange -= FurnitureAddedChanged;
		}
	}
	#endregion
	
	public void FurnitureAddedChanged()
	{
		CalculHouseLevel();
	}
	
	private void CalculHouseLevel(bool _awake = false)
	{
		// Scans from the highest level down; the first level whose furniture threshold is met
		// wins. If none is met, the level stays unchanged.
		for(int i = m_HouseLevelData.Count - 1 ; i >= 0 ; i--)
		{
			if(ProgressionManager.Instance.FurnitureAdded >= m_HouseLevelData[i].m_FurnitureAddedNedded)
			{
				// Level-up and the tutorial still fire during the start pass whenever the level
				// differs.
				if(m_CurrentHouseLevel != i)
				{
					m_CurrentHouseLevel = i;
					if(m_CallbackLevelUP != null)
						m_CallbackLevelUP();
					
					TutorialManager.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.House_Level);
				}
				
				if(!_awake)
				{
					int j = 0;
					// j counts friend slots from 1, so the first m_FriendsCharacters characters
					// after the main ones are unlocked; e.g. 2 unlocks the first two.
					for(int f = ProgressionManager.MAIN_CHARACTER_COUNT ; f < ProgressionManager.CHARACTER_COUNT ; f++)
					{
						j ++;
						if(m_HouseLevelData[i].m_FriendsCharacters >= j)
						{
							ProgressionManager.Instance.GetCharacterInfo(f).m_Unlock = true;
						}
					}
				
					
					
					
					if(m_CallbackLevelChange != null)
						m_CallbackLevelChange();
				}
				
				break;
			}
		}
	}
	
	[System.Serializable]
	public class HouseLevelData
	{
		public int m_FurnitureAddedNedded;
		public float m_Bonus_Coins;
		public int m_FriendsCharacters;
	}
	
}
