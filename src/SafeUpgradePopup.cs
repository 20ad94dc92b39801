/*
 * Lets the player upgrade a SafeBehavior. The safe must be assigned through SetColorPicker before
 * Start runs, because Start's SetupPopup reads it. SetupPopup lights one star per current upgrade
 * level and shows either the maxed panel or the upgrade panel with the next level's cost, enabling
 * the button only when the player has enough coins. Click_Upgrade pays that cost, upgrades the
 * safe and redraws the popup. The HUD is hidden on open and restored when the close starts; once
 * the window is closed, input detection and camera input-following are re-enabled and all save
 * games are saved.
 */
using UnityEngine;

public class SafeUpgradePopup : AnimWindow
{
    [HideInInspector]
    public SafeBehavior m_SafeBeavior;

    public UISprite[]   m_Stars;

    public MenuButton   m_ButtonUpgrade;

    public UILabel      m_CostLabel;

    public GameObject   m_Upgrade;
    public GameObject   m_Maxed;

    public UILabel[]    m_UpgradeLabel;
    public UILabel      m_MaxLabel;

    public void SetColorPicker(SafeBehavior _safe)
    {
        m_SafeBeavior = _safe;
    }
    
    protected override void Start()
    {
        base.Start ();

        //FABRIC SOUND
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);

       
        foreach (UILabel label in m_UpgradeLabel)
        {
            label.text = Singleton<LocalizationManager>.Instance.GetString("ID_Shop_Upgrade"); 
        }
        
        m_MaxLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_Shop_Maxed"); 

        SetupPopup();
        
        if (HUDWindow.Instance != null)
        {
            HUDWindow.Instance.ActivateHUD (false, true);
        }
        else
        {
            MainMenuWindow.Instance.ActivateHUD (false, true);
        }
    }

    void SetupPopup()
    {
        for (int i = 0; i < m_Stars.Length; i++)
        {
            // For example, CurrentUpgrade 2 with 5 stars lights stars 0 and 1 and dims stars 2 to
            // 4.
            if (i < m_SafeBeavior.CurrentUpgrade)
            {
                m_Stars[i].spriteName = "icoStar_ON";
            }
            else
            {
                m_Stars[i].spriteName = "icoStar_OFF";
            }
        }

        if (!m_SafeBeavior.CanUpgrade)
        {
            m_Upgrade.SetActive(false);
            m_Maxed.SetActive(true);
        }
        else
        {
            m_Upgrade.SetActive(true);
            m_Maxed.SetActive(false);
            // The next level's entry is at index CurrentUpgrade + 1 of m_SafeUpgrades.
            m_CostLabel.text = m_SafeBeavior.m_SafeUpgrades[m_SafeBeavior.CurrentUpgrade+1].m_Cost.ToString();

            // Having exactly the cost is enough to enable the button.
            if (m_SafeBeavior.m_SafeUpgrades[m_SafeBeavior.CurrentUpgrade + 1].m_Cost <= Singleton<ProgressionManager>.Instance.Coins)
            {
                m_ButtonUpgrade.SetEnabled(true);
            }
            else
            {
                m_ButtonUpgrade.SetEnabled(false);
            }
        }
    }

    public void Click_OK()
    {
        CloseWindow();
    }

    public void Click_Upgrade()
    {
        // The cost is read before Upgrade changes CurrentUpgrade, so this order charges the level
        // being bought.
        Singleton<ProgressionManager>.Instance.Coins -= m_SafeBeavior.m_SafeUpgrades[m_SafeBeavior.CurrentUpgrade + 1].m_Cost;
        
        m_SafeBeavior.Upgrade();
        // Redrawing shows the new star count and either the next cost with a fresh affordability
        // check or the maxed panel.
        SetupPopup();
    }

	public override void OnFadeOutStart ()
	{
		base.OnFadeOutStart ();

		// The HUD is restored when the fade-out starts rather than when it completes.
		if (HUDWindow.Instance != null)
		{
			HUDWindow.Instance.ActivateHUD (true, true);
		}
		else
		{
			MainMenuWindow.Instance.ActivateHUD (true, true);
		}
	}

    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();

        Singleton<InputManager>.Instance.DetectionEnable = true;
        Singleton<CameraManager>.Instance.bFollowInput = true;
        Singleton<CameraManager>.Instance.StopAutoPanTarget();

		Singleton<SaveGameManager>.Instance.SaveAllSaveGame ();
    }

    public override void OnFadeInComplete()
    {
        base.OnFadeInComplete();

        Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.Player_Interac_safe);
    }
}
