using UnityEngine;

/// <summary>
/// The HUD of a day: the coins, one display a character, the characters' need bubbles, and the
/// help, house level and quit buttons. m_NextScreen, when set, opens once the HUD has faded out.
/// </summary>
public class HUDWindow : AnimWindow
{
    public static HUDWindow Instance;
    public static WindowID.ID m_NextScreen = WindowID.ID.None;

    public GameObject m_HUD;
    public Transform oBubbleHolder;
    public CoinsDisplay m_CoinsDisplay;

    /// <summary>
    /// One display a character, by the character's index.
    /// </summary>
    public HUDCharDisplay[] m_CharDisplays;

    [HideInInspector]
    public NeedBubble TopNeedBubble;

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

    public void CollectMoney(int ai_Coins)
    {
        GameObject lo_Fx = Instantiate(Resources.Load("Fx/fxCoin", typeof(GameObject))) as GameObject;
        lo_Fx.transform.parent = m_HUD.transform;
        lo_Fx.GetComponent<fxCoin>().SetCoin(ai_Coins);
        Destroy(lo_Fx, lo_Fx.GetComponent<Animation>().clip.length);

        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_coin_in);
    }

    public override void OnFadeOutComplete()
    {
        base.OnFadeOutComplete();

        if (m_NextScreen != WindowID.ID.None)
        {
            Singleton<WindowsManager>.Instance.PushWindow(m_NextScreen);
            m_NextScreen = WindowID.ID.None;
        }
    }

    public void Click_Help()
    {
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.HelpPopup, WindowsManager.eTransitionType.none, null, "Popups");
    }

    public void Click_HouseLevel()
    {
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
        Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.HouseLevelPopup, WindowsManager.eTransitionType.none, null, "Popups");
    }

    public void Click_Quit()
    {
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
        Singleton<GameplayManager>.Instance.QuitGame();
    }
}
