using UnityEngine;

public class Item : MonoBehaviour 
{
	public bool m_AvailableAtStart=false;
	
	[HideInInspector]
	public bool m_IsInUse=false;
	
	public int m_IncreaseActivityReward=0;
	
	public ItemsManager.TYPE m_ItemType;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
