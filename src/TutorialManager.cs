/*
 * Shows each tutorial popup at most once and records which ones were seen. OpenTutorial finds an
 * id's TutorialData in m_ListTutos. If no popup is open, it marks the data viewed, pushes the
 * TutorialPopup window and saves; otherwise it queues the id in m_TutorialToOpen. Setting
 * TutorialOpen to false shows the next queued id in the same way. The seen flags are saved, loaded
 * and reset through callbacks registered with SaveGameManager in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class TutorialManager : Singleton<TutorialManager>
{
	public enum TUTORIAL_ID {First_Day, First_Request_Bubble, First_Tap_Interaction, First_Complete_Activity, Player_Interac_safe, First_Time_Tap_New_Item, Can_Upgrade,
		House_Level, Hello, FirstPlay, FirstKiss, Days,Customize, CameraControls};

	[Serializable]
	public class TutorialData
	{
		public TUTORIAL_ID				m_Tuto_ID;
		public string					m_Title;
		public string					m_Message;
		public string					m_Message_PC;
		public GameObject				m_Image;
		public bool						m_View = false;
		public bool						m_ChangeTextPC = false;
		public bool						m_ShowInHelp = true;

		public string Message
		{
			// With m_UseLocalisation on, m_Message is used as a key for LocalizationManager;
			// otherwise it is shown as written. Title works the same way.
			get{ return ( Singleton<TutorialManager>.Instance.m_UseLocalisation ) ? Singleton<LocalizationManager>.Instance.GetString(m_Message) : m_Message; }
		}

		public string Title
		{
			get{ return ( Singleton<TutorialManager>.Instance.m_UseLocalisation ) ? Singleton<LocalizationManager>.Instance.GetString(m_Title) : m_Title; }
		}
	} // TutorialData
	
	public bool                      m_UseLocalisation = false;
	public List<TutorialData>        m_ListTutos;
	/// <summary>
	/// Pending ids in arrival order; the list is set to null once drained and created again by
	/// OpenTutorial.
	/// </summary>
	public List<TUTORIAL_ID>         m_TutorialToOpen;
	
	private bool m_TutorialOpen = false;
	public bool TutorialOpen
	{
		get { return m_TutorialOpen; }
		set
		{ 
			m_TutorialOpen = value;
			// Closing with ids pending shows the head at once; the inner TutorialOpen = true only
			// stores the flag, so the setter recurses only once.
			if(!m_TutorialOpen && m_TutorialToOpen != null && m_TutorialToOpen.Count > 0)
			{
				// Every queued id needs an entry in m_ListTutos, because GetTutorialData returns
				// null otherwise.
				GetTutorialData(m_TutorialToOpen[0]).m_View = true;
				TutorialPopup.m_CurrentTutorial = m_TutorialToOpen[0];
				Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.TutorialPopup,WindowsManager.eTransitionType.desactiveOldWindow,null,"Popups");

				m_TutorialToOpen.RemoveAt(0);

				if(m_TutorialToOpen.Count == 0)
				{
					m_TutorialToOpen = null;
				}
				TutorialOpen = true;
				Singleton<SaveGameManager>.Instance.SaveAllSaveGame();
			}
		}
	}

	public override void Awake ()
	{
		m_DontDestroyOnLoad = true;
		base.Awake ();
    }

    void Start()
    {
        // Registered under the type name, with this object's load, save and reset methods as
        // callbacks.
        Singleton<SaveGameManager>.Instance.Register(GetType().ToString(), new RegisteredGameData.Load(LoadGame), new RegisteredGameData.Save(SaveGame), new RegisteredGameData.Reset(ResetData));
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void ResetData()
    {
        foreach (var _tutorialData in m_ListTutos)
        {
            _tutorialData.m_View = false;
        }
    }

    public void SaveGame(System.IO.BinaryWriter ao_OutputStream)
    {
        // Format: an int count, then one bool per entry in list order.
        DravatroSerialization.DravatroSerializer<int>.Write(ao_OutputStream, m_ListTutos.Count);

        foreach (var _tutorialData in m_ListTutos)
        {
            DravatroSerialization.DravatroSerializer<bool>.Write(ao_OutputStream, _tutorialData.m_View);
        }
    }

    public void LoadGame(System.IO.BinaryReader ao_InputStream)
    {
        int _listCount = 0;
        DravatroSerialization.DravatroSerializer<int>.Read(ao_InputStream, ref _listCount);

        // Reads by position, so m_ListTutos must keep its order and hold at least the saved count;
        // entries beyond that count keep their current flag.
        for (int _index = 0; _index < _listCount; ++_index)
            DravatroSerialization.DravatroSerializer<bool>.Read(ao_InputStream, ref m_ListTutos[_index].m_View);
    }

	public void OpenTutorial(TUTORIAL_ID _id)
	{
		// Ids already seen or already queued are ignored.
		if(GetTutorialData(_id).m_View == false)
		{
			if(TutorialOpen == false)
			{
				GetTutorialData(_id).m_View = true;
				TutorialPopup.m_CurrentTutorial = _id;
                Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.TutorialPopup, WindowsManager.eTransitionType.desactiveOldWindow, null, "Popups");
				TutorialOpen = true;
				Singleton<SaveGameManager>.Instance.SaveAllSaveGame();
            }
			else
			{
				if(m_TutorialToOpen == null)
				{
					m_TutorialToOpen = new List<TUTORIAL_ID>();
				}
				if(!m_TutorialToOpen.Contains(_id))
				{
					m_TutorialToOpen.Add(_id);
				}
			}
		}
	}
	
	/// <summary>
	/// Indexes by list position, not by TUTORIAL_ID.
	/// </summary>
	public string GetTutoTitle(int _tuto)
	{
		return m_ListTutos[_tuto].Title;
	}
	
	public string GetTutoMessage(int _tuto)
	{
		return m_ListTutos[_tuto].Message;
	}	

	public GameObject GetTutoImage(int _tuto)
	{
		return m_ListTutos[_tuto].m_Image;
	}

	public TutorialData GetTutorialData(TUTORIAL_ID _id)
	{
		// A linear search that returns the first match, or null when the id has no entry.
		foreach(var _data in m_ListTutos)
		{
			if(_data.m_Tuto_ID == _id)
			{
				return _data;
			}
		}
		return null;
	}
}
