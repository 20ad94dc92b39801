/*
 * Shows a popup between day phases. On Start it pauses gameplay, plays sounds, fills its title and
 * message for the current morning or afternoon phase, and hides whichever HUD exists. Resume
 * advances TimeManager to the next phase and closes the window. When the close finishes, it
 * unpauses gameplay and shows the HUD again.
 */
using UnityEngine;

public class ResultBetweenPopup : AnimWindow
{
    public UILabel  m_TitleLabel;
    public UILabel  m_MessageLabel;
    public UILabel  m_GoodJob;
	
    // Use this for initialization
    protected override void Start () 
    {
	    base.Start();
	    
	    Singleton<GameplayManager>.Instance.IsGamePaused = true;

        //FABRIC SOUND
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_period);
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);

        // Only MORNING and AFTERNOON set text; in any other phase the title and message labels
        // keep what they already held.
        switch (TimeManager.Instance.CurrentPhase)
        {
        case (int) TimeManager.PHASE.MORNING:
            m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_ResultBetween_M_Title");
            m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_ResultBetween_M_Comming");
            break;
        case (int) TimeManager.PHASE.AFTERNOON:
            m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_ResultBetween_A_Title");
            m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_ResultBetween_A_Comming");
            break;
        }
        m_GoodJob.text = Singleton<LocalizationManager>.Instance.GetString("ID_ResultBetween_GoodJob");

        // HUDWindow is used when it exists; otherwise MainMenuWindow.Instance is used directly
        // without a null check.
        if (HUDWindow.Instance != null)
        {
            HUDWindow.Instance.ActivateHUD (false);
        }
        else
        {
            MainMenuWindow.Instance.ActivateHUD(false);
        }
    }
	
    public void OnClick_Resume()
    {
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);

        // The next phase is started before CloseWindow, so it begins while the out animation is
        // still playing.
        switch (TimeManager.Instance.CurrentPhase)
        {
        case (int) TimeManager.PHASE.MORNING:
            TimeManager.Instance.StartAfternoon();
            break;
        case (int) TimeManager.PHASE.AFTERNOON:
            TimeManager.Instance.StartEvening();
            break;
        }

        CloseWindow();
    }

	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();
		
		// Unpausing happens only after base has removed the window.
		Singleton<GameplayManager>.Instance.IsGamePaused = false;

		if (HUDWindow.Instance != null)
		{
			HUDWindow.Instance.ActivateHUD (true);
		}
		else
		{
			MainMenuWindow.Instance.ActivateHUD(true);
		}
	}
}
