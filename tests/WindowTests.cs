/*
 * Drives windows through their lifecycles by pressing UI commands and waiting on game time, then
 * checks which windows WindowsManager still holds, their labels and the pause and input flags.
 * Each test starts from a HouseTest helper such as ToMainMenu or StartDay. Waits follow presses
 * because, as the credits test asserts, a closing window is still listed 0.1 s later and gone
 * after a further 0.5 s.
 */
using UnityEngine;
using Xunit;

public class WindowTests : HouseTest
{
    /// <summary>
    /// Reads the WindowsManager singleton afresh on each access.
    /// </summary>
    static WindowsManager Windows { get { return Singleton<WindowsManager>.Instance; } }

    [Fact]
    public void StartUpGoesFromTheLoadingWindowThroughTheIntroToTheMainMenu()
    {
        Wait(0.5f);
        Assert.NotNull(Windows.GetWindow(WindowID.ID.LoadingWindow));
        // Input detection is expected off while loading and on once the main menu is reached.
        Assert.False(Singleton<InputManager>.Instance.DetectionEnable);
        ToMainMenu();
        Assert.Null(Windows.GetWindow(WindowID.ID.LoadingWindow));
        Assert.True(Singleton<InputManager>.Instance.DetectionEnable);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void CreditsRunIntroOpenAndOutroThenAreRemoved()
    {
        ToMainMenu();
        Press("Click_Credits");
        CreditsPopup credits = (CreditsPopup)Windows.GetWindow(WindowID.ID.CreditsPopup);
        Assert.Equal("Programming", credits.m_Label_Valnorex_Prog.text);
        Assert.Equal("", credits.m_Label_Valnorex_Prog_Names.text);
        // The credits block should hold still for 0.1 s, rise after a second, and 13 s later sit
        // lower than it was at that point.
        float start = credits.m_Credits.localPosition.y;
        Wait(0.1f);
        Assert.Equal(start, credits.m_Credits.localPosition.y);
        Wait(1);
        Assert.True(credits.m_Credits.localPosition.y > start);
        float scrolled = credits.m_Credits.localPosition.y;
        Wait(13);
        Assert.True(credits.m_Credits.localPosition.y < scrolled);
        // After Click_Quit the position holds for 0.1 s while the popup is still listed, and half
        // a second later the popup is removed.
        Press("Click_Quit");
        float closing = credits.m_Credits.localPosition.y;
        Wait(0.1f);
        Assert.Equal(closing, credits.m_Credits.localPosition.y);
        Assert.NotNull(Windows.GetWindow(WindowID.ID.CreditsPopup));
        Wait(0.5f);
        Assert.Null(Windows.GetWindow(WindowID.ID.CreditsPopup));
        // Unity's overloaded == reports a destroyed object as null even though this C# reference
        // is still held.
        Assert.True(credits == null);
    }

    [Fact]
    public void TutorialsOpenedTogetherShowOneAfterTheOtherOverTheHiddenHud()
    {
        StartDay();
        Window hud = Windows.GetWindow(WindowID.ID.HUDWindow);
        TutorialManager tutorials = Singleton<TutorialManager>.Instance;
        // Both tutorials have m_View cleared so they can open; once Customize has been shown and
        // closed, opening it again is expected to show nothing.
        tutorials.GetTutorialData(TutorialManager.TUTORIAL_ID.Days).m_View = false;
        tutorials.GetTutorialData(TutorialManager.TUTORIAL_ID.Customize).m_View = false;
        tutorials.OpenTutorial(TutorialManager.TUTORIAL_ID.Days);
        tutorials.OpenTutorial(TutorialManager.TUTORIAL_ID.Customize);
        // Days is requested twice, yet only Days then Customize appear before no popup remains, so
        // the duplicate is not queued.
        tutorials.OpenTutorial(TutorialManager.TUTORIAL_ID.Days);
        Wait(0.5f);
        Assert.False(hud.gameObject.activeSelf);
        Assert.Equal("Days", Label(Windows.GetWindow(WindowID.ID.TutorialPopup), "m_Title"));
        Assert.True(Singleton<GameplayManager>.Instance.IsGamePaused);

        Press("Click_Quit");
        Wait(0.5f);
        Assert.Equal("Customize", Label(Windows.GetWindow(WindowID.ID.TutorialPopup), "m_Title"));
        Press("Click_Quit");
        Wait(0.5f);
        Assert.Null(Windows.GetWindow(WindowID.ID.TutorialPopup));
        Assert.True(hud.gameObject.activeSelf);
        Assert.False(Singleton<GameplayManager>.Instance.IsGamePaused);

        tutorials.OpenTutorial(TutorialManager.TUTORIAL_ID.Customize);
        Wait(0.5f);
        Assert.Null(Windows.GetWindow(WindowID.ID.TutorialPopup));
    }

    [Fact]
    public void HelpPagesDisableTheirEndArrowsAndTheBackKeyClosesThePopup()
    {
        StartDay();
        Press("Click_Help");
        Wait(0.5f);
        Window help = Windows.GetWindow(WindowID.ID.HelpPopup);
        Assert.True(Singleton<GameplayManager>.Instance.IsGamePaused);
        Assert.Equal("1 / 12", Label(help, "m_Pos"));
        // Commands.Button returns a description; page 1 disables Click_Back and, after eleven
        // presses, page 12 disables Click_Next.
        Assert.Equal("the button that sends Click_Back is disabled", Commands.Button("Click_Back"));
        for (int i = 0; i < 11; i++) Press("Click_Next");
        Assert.Equal("12 / 12", Label(help, "m_Pos"));
        Assert.Equal("the button that sends Click_Next is disabled", Commands.Button("Click_Next"));
        Press("Click_Back");
        Assert.Equal("11 / 12", Label(help, "m_Pos"));

        Commands.Run(new[] { "key", "escape" });
        Wait(0.5f);
        Assert.Null(Windows.GetWindow(WindowID.ID.HelpPopup));
        Assert.NotNull(Windows.GetWindow(WindowID.ID.HUDWindow));
        Assert.False(Singleton<GameplayManager>.Instance.IsGamePaused);
    }

    [Fact]
    public void TheBackKeyLeavesTheBetweenPhasePopupOpenAndItsResumeStartsTheAfternoon()
    {
        StartDay();
        // After 61 s the between-phase popup is expected; escape leaves it open and the phase
        // stays MORNING until Resume.
        Wait(61);
        Commands.Run(new[] { "key", "escape" });
        Wait(0.5f);
        Assert.NotNull(Windows.GetWindow(WindowID.ID.ResultBetweenPopup));
        Assert.Equal((int)TimeManager.PHASE.MORNING, TimeManager.Instance.CurrentPhase);
        Press("OnClick_Resume");
        Wait(0.5f);
        Assert.Null(Windows.GetWindow(WindowID.ID.ResultBetweenPopup));
        Assert.Equal((int)TimeManager.PHASE.AFTERNOON, TimeManager.Instance.CurrentPhase);
    }

    [Fact]
    public void HouseLevelPopupFramesTheCurrentLevel()
    {
        StartDay();
        Press("Click_HouseLevel");
        Wait(0.5f);
        HouseLevelPopup popup = (HouseLevelPopup)Windows.GetWindow(WindowID.ID.HouseLevelPopup);
        // Index 4 holds level 5, so the arrays are zero-based; frame 0 fully shown and frame 1
        // hidden mark the first level as current.
        Assert.Equal("Level 5", popup.m_LabelLevel[4].text);
        Assert.Equal("+6", popup.m_LabelFurnitureNeeded[4].text);
        Assert.Equal(1f, popup.m_FrameCurrentLevel[0].alpha);
        Assert.Equal(0f, popup.m_FrameCurrentLevel[1].alpha);
    }

    [Fact]
    public void QuittingFromTheHudReturnsToTheMainMenu()
    {
        StartDay();
        Assert.True(Singleton<GameplayManager>.Instance.IsGameStart);
        Press("Click_Quit");
        Wait(1);
        Assert.Null(Windows.GetWindow(WindowID.ID.HUDWindow));
        Assert.NotNull(Windows.GetWindow(WindowID.ID.MainMenuWindow));
        Assert.False(Singleton<GameplayManager>.Instance.IsGameStart);
        // m_NextScreen is static and outlives the window, so the test checks it is back at None.
        Assert.Equal(WindowID.ID.None, HUDWindow.m_NextScreen);
    }
}
