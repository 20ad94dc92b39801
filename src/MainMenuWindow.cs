using UnityEngine;

/// <summary>
/// The main menu, opened when the camera intro ends and after each day: its play button starts a
/// day, its credits button opens the credits.
/// </summary>
public class MainMenuWindow : AnimWindow
{
    public static MainMenuWindow Instance;

    /// <summary>
    /// The menu's widgets, hidden while another window is shown over it.
    /// </summary>
    public GameObject m_HUD;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void ActivateHUD(bool ab_Show, bool ab_Instant = false)
    {
        m_HUD.SetActive(ab_Show);
    }

    public void Click_Play()
    {
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
        CloseWindow();

        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.HUDWindow);
        Singleton<GameplayManager>.Instance.IsGameStart = true;
        Singleton<GameplayManager>.Instance.PlayMusic();
    }

    public void Click_Credits()
    {
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.CreditsPopup, WindowsManager.eTransitionType.none, null, "Popups");
    }
}
