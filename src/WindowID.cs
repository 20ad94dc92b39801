/// <summary>
/// Lists window identifiers, with trailing comments marking the Popups and Menu groups. Values run
/// implicitly from None at 0 to WindowsTestPopup at 22. FacebookWindow is pinned at 24, leaving 23
/// unused, and later members continue from 25, so TutorialPopup is 34. One member added above
/// FacebookWindow takes 23; a second would give WindowsTestPopup 24, the same value as
/// FacebookWindow.
/// </summary>
public class WindowID
{
    public enum ID
    {
                                           // Groups :
        None,
		HelpPopup ,                        // Popups
        OneButtonPopup ,                   // Popups
		OptionPopup ,                      // Popups
		PausePopup ,                       // Popups
        TwoButtonPopup ,                   // Popups

        CreditsWindow,                     // Menu
		HUDWindow,                         // Menu
		LevelSelectorWindow,               // Menu
		BackgroundWindow,                  // Menu
		MainMenuWindow,                    // Menu
		SplashWindow,                      // Menu
		WorldMapWindow,                    // Menu

		FabricTest,
		LocalizationTest,
		MessagePopup,
		PoolManagerTest,
		Splash_Client,
		WindowsTestBackground,
		WindowsTestMenu1,
		WindowsTestMenu2,
		WindowsTestMenu3,
		WindowsTestPopup,
		FacebookWindow = 24,
        ResultPopup,
        DevicePopup,
        SpriteRendererWindow,
        PurchaseWindow,
        ColorPickerWindow,
        LoadingWindow,
        CustomizationPopup,
        ResultBetweenPopup,
        SafeUpgradePopup,                  // coffre
        TutorialPopup,
		HouseLevelPopup,
		CreditsPopup

    }    
}
