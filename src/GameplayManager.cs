/*
 * Central game state: pause and start flags, per-game counters, the selection outline, and
 * delegate events that other managers subscribe to. Changing IsGameStart resets the counters and
 * fires the start or completion event, and it also toggles the outline. Start opens the menu after
 * a one-second delay by closing the loading screen and beginning the camera intro.
 */
using UnityEngine;

public class GameplayManager : Singleton<GameplayManager>
{
	
	public delegate void CallbackGameplayManager();
	public CallbackGameplayManager m_CallbackGameStarted;
	public CallbackGameplayManager m_CallbackGameEndOfDay;
	public CallbackGameplayManager m_CallbackGameCompleted;
	public CallbackGameplayManager m_CallbackDayCycle;
	
	#region Static VARIABLE
	
	public int m_KissesMaded;
	public int m_ActivitiesComplete;
	public int m_CoinsCollected;
	public bool m_win;
	public bool m_IsGamePaused;
	
	public Transform m_GameplayCam;
	
	public bool m_IsGameStart;
	
	#endregion

	#region Getter/Setter
	
	public bool IsGamePaused			
	{	
		get { return m_IsGamePaused; }
		set { m_IsGamePaused = value; }
	}
	
	/// <summary>
	/// Events fire only on an actual change, so setting the same value twice does nothing beyond
	/// the assignment.
	/// </summary>
	public bool IsGameStart			
	{	
		get { return m_IsGameStart; }
		set 
		{ 
			if(m_IsGameStart != value)
			{	
				if(value)
				{					
					m_KissesMaded = 0;
					m_ActivitiesComplete = 0;
					m_CoinsCollected = 0;
					
					if(m_CallbackGameStarted != null)
						m_CallbackGameStarted();
					
					ShowOutline(false) ;
				}
				else
				{
					if(m_CallbackGameCompleted != null)
						m_CallbackGameCompleted();
					
					ShowOutline(true);
				}
			}
			m_IsGameStart = value;
		}
	}
	
	public SelectObject oSelectedObject;
	/// <summary>
	/// Outline is shown with 4 iterations and hidden with 0, and its camera is toggled to match.
	/// </summary>
	public void ShowOutline(bool bActive)
	{
		if(oSelectedObject != null)
		{
			if(bActive)
			{
				oSelectedObject.Iterations = 4;
				if(oSelectedObject.outterLineCamera != null)
				{
					oSelectedObject.outterLineCamera.gameObject.SetActive(true);
				}
			}
			else
			{
				oSelectedObject.Iterations = 0;
				if(oSelectedObject.outterLineCamera != null)
				{
					oSelectedObject.outterLineCamera.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void EndOfDay()
	{
		if(m_CallbackGameEndOfDay != null )
			m_CallbackGameEndOfDay();
	}
	
	public void DayCycle()
	{
		if(m_CallbackDayCycle != null)
			m_CallbackDayCycle();
	}
	#endregion
	
	#region variables
	
	private HUDWindow oHud;
	public HUDWindow Hud 
	{
		get
		{
			if(oHud != null)
				return(oHud);
			
			// Looked up once from the window manager and cached after that.
			oHud = WindowsManager.Instance.GetWindow(WindowID.ID.HUDWindow)as HUDWindow;
			return(oHud);
		}
	}
	#endregion
	
	#region Unity Method
	public override void Awake()
	{
		// Set before base.Awake runs so it is in place for the singleton setup.
		Singleton<GameplayManager>.m_DontDestroyOnLoad = true;
		base.Awake();
		
		FabricManager.Instance.LoadBank(FabricManagerID.Group.GAME_GROUP, false);
		FabricManager.Instance.LoadBank(FabricManagerID.Group.UI_GROUP, false);
	}
	
	
	void Start ()
	{
		Invoke("ShowMenu", 1.0f);
	}
	#endregion 
	
	#region HUD Method
	/// <summary>
	/// Leaving a game goes to the main menu; IsGameStart=false fires the completion event and
	/// restores the outline.
	/// </summary>
	public void QuitGame()
	{
		TimeManager.Instance.QuitGame();
		HUDWindow.m_NextScreen = WindowID.ID.MainMenuWindow;
		HUDWindow.Instance.CloseWindow();
		IsGameStart = false;
		GameplayManager.Instance.IsGamePaused = false;
	}
	
	private void ShowMenu()
	{
		AnimWindow oLoadingScreen = WindowsManager.Instance.GetWindow(WindowID.ID.LoadingWindow) as AnimWindow;
		oLoadingScreen.CloseWindow();
		CameraManager.Instance.StartIntro();
	}
	#endregion
	
	#region Music
	/// <summary>
	/// Keeps at least 10 real seconds of silence after a stop. For example, stopped at 100 and
	/// called at 104, the music plays 6 seconds later.
	/// </summary>
	public void RestartMusic(float _TimeStopped)
	{
		if(Time.realtimeSinceStartup - _TimeStopped > 10)
			PlayMusic();
		else
			Invoke("PlayMusic", 10 - (Time.realtimeSinceStartup - _TimeStopped));
	}

	public void PlayMusic()
	{
		if(!FabricManager.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.mu_pl_game01))
			FabricManager.Instance.PlayMusic(FabricManagerID.SoundEvent.mu_pl_game01, true, false);
	}
	#endregion
	
	
}
