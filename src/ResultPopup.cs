/*
 * Shows the end-of-day result screen. Awake ends the day through GameplayManager, pauses play,
 * hides the HUD, stops the music and records the real time, then shows the activity and kiss
 * counts and sets a coin target of kisses plus collected coins. When the in animation finishes, a
 * house-level bonus may be added to both the player's coins and the target. Each idle update then
 * counts the displayed coins up toward the target. Closing unpauses play, clears the game-start
 * flag, closes the HUD instantly, pushes the main menu and restarts the music.
 */
using UnityEngine;
using System;

public class ResultPopup : AnimWindow
{
	public UILabel  m_Activities;
	public UILabel  m_Kisses;
	public UILabel  m_Coins;
    
    public UILabel  m_ActivitiesLabel;
    public UILabel  m_KissesLabel;
    public UILabel  m_CoinsLabel;
    
    public UILabel  m_Title;
    public UILabel  m_WellDone;

	public UILabel	m_Bonus;

	/// <summary>
	/// The counter shown in m_Coins, the target it climbs to, and the step added on each idle
	/// update.
	/// </summary>
	private int m_CurrentCoins;
	private int m_TotalCoins;
	private int m_Increment;

	public UILabel  m_CoinsBonusLabel;

	public Animation m_Anim_Bonus;
	public UILabel m_Label_LevelHouse;

	/// <summary>
	/// The real time when the day ended; it is passed to RestartMusic when the window closes.
	/// </summary>
	private float mTimeStopped;

    protected override void Awake()
    {
        base.Awake();

        m_ActivitiesLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Activities"); 
        m_KissesLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Kisses");
        m_CoinsLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Coins");
        m_Title.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Title");
        m_Bonus.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Bonus");
        m_WellDone.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_WellDone");
    
        Singleton<GameplayManager>.Instance.EndOfDay ();
        Singleton<GameplayManager>.Instance.IsGamePaused = true;
        HUDWindow.Instance.ActivateHUD(false);

        m_Activities.text = Singleton<GameplayManager>.Instance.m_ActivitiesComplete.ToString();
        m_Kisses.text = Singleton<GameplayManager>.Instance.m_KissesMaded.ToString();
        m_Coins.text = "0";
        m_CurrentCoins = 0;
        // Kisses count as coins in the displayed total; for example, 12 kisses and 30 coins
        // collected give a target of 42.
        m_TotalCoins = Singleton<GameplayManager>.Instance.m_KissesMaded + Singleton<GameplayManager>.Instance.m_CoinsCollected;
	    
        //FABRIC SOUND
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_day);

		Singleton<FabricManager>.Instance.StopMusic();

		mTimeStopped = Time.realtimeSinceStartup;
    }

    public void OnClick_Resume()
    {
        // The looping count sound is stopped in case Resume is pressed before the count finishes.
        Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_scores);
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);

		TimeManager.Instance.SetLightmap("Morning");

        CloseWindow();
    }

	protected override void StateIdle_Enter ()
	{
		base.StateIdle_Enter ();
		
		if (m_CurrentCoins < m_TotalCoins) {
			// The step is 5% of the remaining gap, rounded, with a minimum of 1, and is fixed once
			// on entering idle; for example, a target of 42 from 0 gives round(2.1) = 2, reaching
			// 42 after 21 updates.
			m_Increment = Mathf.Max (1, Mathf.RoundToInt ((m_TotalCoins - m_CurrentCoins) * 0.05f));
            Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_scores);
        }
	}

	protected override void StateIdle_Update ()
	{
		base.StateIdle_Update ();

		if (m_CurrentCoins < m_TotalCoins) {
			m_CurrentCoins += m_Increment;
			
			// Any overshoot is clamped to the target, and the looping score sound is swapped for
			// the total sound once.
			if (m_CurrentCoins >= m_TotalCoins)
            {
                Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_scores);
                Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_total);
                m_CurrentCoins = m_TotalCoins;
			}

			m_Coins.text = m_CurrentCoins.ToString ();
		}
	}

	public override void OnFadeInComplete ()
	{
		float bonus = HouseLevelManager.Instance.CurrentLevelHouseData.m_Bonus_Coins;

		// A multiplier of 1 or less means no house bonus; above 1, only the excess is awarded, so
		// 1.5 with 40 coins collected gives (int)(40 * 0.5) = 20.
		if (bonus>1f) {

			m_Label_LevelHouse.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Level").Replace("{0}",(HouseLevelManager.Instance.CurrentLevelHouse+1).ToString());

			m_Anim_Bonus.Play ("ButtonSizeIN");
		
			int diff = (int)(Singleton<GameplayManager>.Instance.m_CoinsCollected * (bonus - 1f));
			
			// The bonus is credited to the player's coins immediately and added to the target, so
			// the counter includes it.
			Singleton<ProgressionManager>.Instance.Coins += diff;
			
			m_CoinsBonusLabel.text = "+" + diff.ToString ();

			m_TotalCoins += diff;
		}

		// Base runs last, so the bonus is already applied before the state becomes OPEN.
		base.OnFadeInComplete ();

		
	}

	public override void OnFadeOutComplete ()
	{
		base.OnFadeOutComplete ();
		
		Singleton<GameplayManager>.Instance.IsGamePaused = false;
		Singleton<GameplayManager>.Instance.IsGameStart = false;
		// The HUD is closed instantly and the main menu is pushed in its place.
		HUDWindow.Instance.CloseWindow (true);
		Singleton<WindowsManager>.Instance.PushWindow (WindowID.ID.MainMenuWindow);

		Singleton<GameplayManager>.Instance.RestartMusic (mTimeStopped);

	}
}
