/// <summary>
/// Runs a character customization popup. The caller hands the character to SetCharacter, and each
/// Back or Next handler plays an arrow sound and asks it to step hair, head, top, bottom or shoes
/// by -1 or +1, so SetCharacter must come first. Fading in hides the HUD window's HUD if that
/// window exists, otherwise the main menu's, and fading out shows it again. OnClick_OK, also
/// reached from OnBackButton, which then returns true, closes the popup, unpauses the game, turns
/// input detection and camera input following back on, stops the camera's auto pan and calls
/// SaveAllSaveGame.
/// </summary>
public class CustomizationPopup : AnimWindow
{
	private CharacterBehavior m_CharacterBehavior;
	
	protected override void Start()
	{
		base.Start();
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);
	}									  

	public void SetCharacter(CharacterBehavior _Character)
	{
		m_CharacterBehavior = _Character;
	}

	public void OnClick_OK()
    {
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic); 
		CloseWindow();

        Singleton<GameplayManager>.Instance.IsGamePaused = false;
        Singleton<InputManager>.Instance.DetectionEnable = true;
        Singleton<CameraManager>.Instance.bFollowInput = true;
        Singleton<CameraManager>.Instance.StopAutoPanTarget();
        Singleton<SaveGameManager>.Instance.SaveAllSaveGame();
	}

	public bool OnBackButton()
	{
		OnClick_OK();
		return true;
	}
	

	public override void OnFadeInStart()
	{
		base.OnFadeInStart();
		if (HUDWindow.Instance != null)
		{
			HUDWindow.Instance.ActivateHUD(false);
		}
		else
		{
			MainMenuWindow.Instance.ActivateHUD(false);
		}
	}

	public override void OnFadeOutStart()
	{
		base.OnFadeOutStart();

		if (HUDWindow.Instance != null)
		{         
			HUDWindow.Instance.ActivateHUD(true);
		}
		else
		{
			MainMenuWindow.Instance.ActivateHUD(true);
		}
	}

	public void OnClick_Hair_Back()
	{		
		 Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows); 
		 m_CharacterBehavior.ChangeHair(-1);
	}
	
	public void OnClick_Hair_Next()
	{
		 Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows); 
		m_CharacterBehavior.ChangeHair(1);
	}

	public void OnClick_Head_Back()
	{
		 Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows); 
		m_CharacterBehavior.ChangeHead(-1);
	}

	public void OnClick_Head_Next()
	{
		 Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows); 
		m_CharacterBehavior.ChangeHead(1);
	}

	public void OnClick_Top_Back()
	{
		 Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows); 
		m_CharacterBehavior.ChangeTop(-1);
	}

	public void OnClick_Top_Next()
	{
		 Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows); 
		m_CharacterBehavior.ChangeTop(1);
	}

	public void OnClick_Bottom_Back()
	{
		 Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows); 
		m_CharacterBehavior.ChangeBottom(-1);
	}

	public void OnClick_Bottom_Next()
	{
		 Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows); 
		m_CharacterBehavior.ChangeBottom(1);
	}

	public void OnClick_Shoes_Back()
	{
		 Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows); 
		m_CharacterBehavior.ChangeShoes(-1);
	}

	public void OnClick_Shoes_Next()
	{
		 Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_arrows); 
		m_CharacterBehavior.ChangeShoes(1);
	}
}
