/*
 * Checks saved progression and the course of a day. Coins, owned colours and upgrades are saved by
 * SaveGameManager and read back after Restart. The morning, afternoon and evening each end in a
 * result popup, and the phase clock is tested under a pause and a quit. The house level follows
 * FurnitureAdded, together with its character unlocks and a tutorial shown once. The static
 * properties only shorten access to the singletons.
 */
using UnityEngine;
using Xunit;

public class ProgressionTests : HouseTest
{
    static WindowsManager Windows { get { return Singleton<WindowsManager>.Instance; } }
    static ProgressionManager Progression { get { return Singleton<ProgressionManager>.Instance; } }
    static GameplayManager Gameplay { get { return Singleton<GameplayManager>.Instance; } }
    static TimeManager Clock { get { return Singleton<TimeManager>.Instance; } }

    /// <summary>A player who has seen every tutorial (once they are loaded): none pauses the day.</summary>
    static void TutorialsSeen()
    {
        Engine.Step();
        Singleton<TutorialManager>.Instance.m_ListTutos.ForEach(t => t.m_View = true);
    }

    [Fact]
    public void CoinsABoughtColourAndAnUpgradeSurviveARestart()
    {
        Progression.Coins = 250;
        // Furniture and colour entries are indexed by the integer values of their enums.
        ProgressionManager.FurnitureInfo bed = Progression.SaveGameInfo.m_FurnitureInfo[(int)ItemsManager.TYPE.Bed];
        bed.m_ColorInfos[(int)ColorManager.COLORS.Lilac].m_Owned = true;
        bed.m_Upgrade = true;
        // Saving is explicit; Restart then rebuilds the house on the same folder, so only saved
        // state can carry over.
        Singleton<SaveGameManager>.Instance.SaveAllSaveGame();

        Restart();
        bed = Progression.SaveGameInfo.m_FurnitureInfo[(int)ItemsManager.TYPE.Bed];
        Assert.Equal(250, Progression.Coins);
        Assert.True(bed.m_ColorInfos[(int)ColorManager.COLORS.Lilac].m_Owned);
        // Cyan was never bought, so it must load as unowned rather than owned like Lilac.
        Assert.False(bed.m_ColorInfos[(int)ColorManager.COLORS.Cyan].m_Owned);
        Assert.True(bed.m_Upgrade);
    }

    [Fact]
    public void ADayRunsItsThreePhasesToTheResultsWithTheHouseBonusThenTheMainMenu()
    {
        // cycles counts the day-cycle callback at each phase change, and ends counts the
        // end-of-day callback.
        int cycles = 0, ends = 0;
        Gameplay.m_CallbackDayCycle += () => cycles++;
        Gameplay.m_CallbackGameEndOfDay += () => ends++;
        TutorialsSeen();
        // One added furniture gives house level 1, which brings the coin bonus counted at the
        // results.
        Progression.FurnitureAdded = 1;
        StartDay();
        Assert.Equal((int)TimeManager.PHASE.MORNING, Clock.CurrentPhase);
        Assert.NotNull(GameObject.Find("Morning"));
        Assert.Null(GameObject.Find("Evening"));
        // The 30 coins count both as collected today and in the balance.
        Gameplay.m_CoinsCollected += 30;
        Progression.Coins += 30;
        Gameplay.m_KissesMaded = 2;

        // Counting the 1 s that StartDay waits after Play, the popup is absent at 59 s and present
        // at 60.5 s, so a phase ends near 60 s.
        Wait(58);
        Assert.Null(Windows.GetWindow(WindowID.ID.ResultBetweenPopup));
        Wait(1.5f);
        Assert.Equal("Morning is over", Label(Windows.GetWindow(WindowID.ID.ResultBetweenPopup), "m_TitleLabel"));
        Assert.True(Gameplay.IsGamePaused);
        Press("OnClick_Resume");
        Wait(1);
        Assert.Equal((int)TimeManager.PHASE.AFTERNOON, Clock.CurrentPhase);
        Assert.Null(GameObject.Find("Morning"));
        Assert.NotNull(GameObject.Find("Afternoon"));
        Assert.Equal(1, cycles);

        Wait(60);
        Assert.Equal("Afternoon is over", Label(Windows.GetWindow(WindowID.ID.ResultBetweenPopup), "m_TitleLabel"));
        Press("OnClick_Resume");
        Wait(1);
        Assert.Equal((int)TimeManager.PHASE.EVENING, Clock.CurrentPhase);
        Assert.NotNull(GameObject.Find("Evening"));
        Assert.Equal(2, cycles);
        // Neither phase change has ended the day.
        Assert.Equal(0, ends);

        Wait(60);
        Window result = Windows.GetWindow(WindowID.ID.ResultPopup);
        Assert.Equal(1, ends);
        Wait(3);
        // With a house bonus the count is the day's 2 kisses and 30 coins, and the level 1 bonus
        // of 10% on the coins.
        Assert.Equal("+3", Label(result, "m_CoinsBonusLabel"));
        Assert.Equal("35", Label(result, "m_Coins"));
        Assert.Equal(133, Progression.Coins);
        Assert.Null(Windows.GetWindow(WindowID.ID.ResultBetweenPopup));

        // Leaving the results returns to the main menu: the HUD is gone, the day is neither
        // started nor paused, and the scene is back to morning.
        Press("OnClick_Resume");
        Wait(1);
        Assert.NotNull(Windows.GetWindow(WindowID.ID.MainMenuWindow));
        Assert.Null(Windows.GetWindow(WindowID.ID.HUDWindow));
        Assert.False(Gameplay.IsGameStart);
        Assert.False(Gameplay.IsGamePaused);
        Assert.NotNull(GameObject.Find("Morning"));
        Assert.Null(GameObject.Find("Evening"));
    }

    [Fact]
    public void ThePhaseClockStandsStillWhilePausedAndStartsAgainWithEachDay()
    {
        TutorialsSeen();
        StartDay();
        // 51 s of morning, 30 s under the help popup, then the morning's last seconds.
        Wait(50);
        // Help pauses the day until the escape key closes it.
        Press("Click_Help");
        Wait(30);
        Commands.Run(new[] { "key", "escape" });
        // The paused time is not counted: 1 + 50 + 8 = 59 s of play is still short of the popup,
        // which appears by 61 s.
        Wait(8);
        Assert.False(Gameplay.IsGamePaused);
        Assert.Null(Windows.GetWindow(WindowID.ID.ResultBetweenPopup));
        Wait(2);
        Assert.NotNull(Windows.GetWindow(WindowID.ID.ResultBetweenPopup));
        Press("OnClick_Resume");
        Wait(1);

        // Quitting in the afternoon: the next day starts with a whole morning.
        Press("Click_Quit");
        Wait(1);
        // After Play the morning runs from its start again: no popup after 58 s, then one 2 s
        // later.
        Press("Click_Play");
        Wait(58);
        Assert.Equal((int)TimeManager.PHASE.MORNING, Clock.CurrentPhase);
        Assert.Null(Windows.GetWindow(WindowID.ID.ResultBetweenPopup));
        Wait(2);
        Assert.NotNull(Windows.GetWindow(WindowID.ID.ResultBetweenPopup));
    }

    [Fact]
    public void FurnitureAddedRaisesTheHouseLevelUnlocksItsFriendsAndOpensTheTutorialOnce()
    {
        ToMainMenu();
        Progression.FurnitureAdded = 1;
        // Half a second gives the level-up time to open the House level tutorial.
        Wait(0.5f);
        Assert.Equal(1, HouseLevelManager.Instance.CurrentLevelHouse);
        Assert.Equal("House level", Label(Windows.GetWindow(WindowID.ID.TutorialPopup), "m_Title"));
        Assert.True(Progression.GetCharacterInfo(2).m_Unlock);
        Assert.False(Progression.GetCharacterInfo(3).m_Unlock);

        // Four added pieces give level 3 and unlock character 3 but not character 4; six give
        // level 4 and character 5. Both take effect at the assignment, with no frame run.
        Progression.FurnitureAdded = 4;
        Assert.Equal(3, HouseLevelManager.Instance.CurrentLevelHouse);
        Assert.True(Progression.GetCharacterInfo(3).m_Unlock);
        Assert.False(Progression.GetCharacterInfo(4).m_Unlock);
        Progression.FurnitureAdded = 6;
        Assert.Equal(4, HouseLevelManager.Instance.CurrentLevelHouse);
        Assert.True(Progression.GetCharacterInfo(5).m_Unlock);

        // A restart starts at the saved level, with no level-up and no tutorial again.
        Singleton<SaveGameManager>.Instance.SaveAllSaveGame();
        Restart();
        ToMainMenu();
        Assert.Equal(4, HouseLevelManager.Instance.CurrentLevelHouse);
        Assert.True(Progression.GetCharacterInfo(5).m_Unlock);
        // The saved level is restored without opening the tutorial again.
        Assert.Null(Windows.GetWindow(WindowID.ID.TutorialPopup));
    }
}
