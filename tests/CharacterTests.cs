/*
 * Exercises characters, activities, the safe, customisation and camera input through the HouseTest
 * helpers. Each test first shapes the house or the save data, then starts the day. It then
 * advances simulated time with Wait and moves characters with Commands.Drag or raw Engine mouse
 * and touch input. Finally it checks the running activity's step, the coin and progress counters
 * and the objects' state. The helpers in this class read the live managers, so they give a useful
 * result only after StartDay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : HouseTest
{
    /// <summary>
    /// This is the character at index 0. The tests drag it as "Anna", and ACustomisedLookIsSaved
    /// reads its save entry as GetCharacterInfo(0).
    /// </summary>
    static CharacterBehavior Anna { get { return Singleton<CharacterManager>.Instance.GetCharacter(0); } }
    static ActivityManager Activities { get { return Singleton<ActivityManager>.Instance; } }

    /// <summary>Keeps only the house's activity of that type, before the day starts.</summary>
    static void OnlyActivity(ActivityManager.TYPE type)
    {
        // This edits the manager's own list. If the house has no activity of the given type, the
        // list ends up empty.
        Activities.oAllActivity.RemoveAll(a => a.m_ActivityType != type);
    }

    static CharacterBehavior WaitForNeed()
    {
        // It polls every 0.5 s for at most 60 rounds (30 simulated seconds) and stops as soon as
        // any character has an activity or a box to open.
        for (int i = 0; i < 60 && Singleton<CharacterManager>.Instance.oCharList.All(c => c.CurrentActivity == null && c.m_FurnitureToOpen == null); i++) Wait(0.5f);
        // If no character got a need in time, First throws, and the test fails here.
        return Singleton<CharacterManager>.Instance.oCharList.First(c => c.CurrentActivity != null || c.m_FurnitureToOpen != null);
    }

    static ActivityManager.ACTION Step(CharacterBehavior c)
    {
        // This reads the action at the activity's current index. It throws if the character has no
        // current activity, so call it only while one runs.
        return c.CurrentActivity.m_Action[c.CurrentActivity.m_ActionIndex]._Action;
    }

    [Fact]
    public void AnActivityOfTraceWaitTapAndRewardPaysItsReward()
    {
        OnlyActivity(ActivityManager.TYPE.Nap);
        StartDay();
        CharacterBehavior c = WaitForNeed();
        // The nap starts with a Trace step, which the player completes by dragging the character
        // onto the furniture.
        Assert.Equal(ActivityManager.ACTION.Trace, Step(c));
        Assert.Single(HUDWindow.Instance.oBubbleHolder.GetComponentsInChildren<NeedBubble>());
        int coins = Singleton<ProgressionManager>.Instance.Coins;
        Commands.Drag(new[] { c.name, "Sofa" });
        Wait(3);
        Assert.Equal(ActivityManager.ACTION.Wait, Step(c));
        Assert.True(c.m_SleepingClothes.activeSelf);
        Assert.Equal((int)chahuman_Controller.Base.Nap_IN, c.GetComponent<Animator>().m_StateHash);
        // With the 3 s above, this gives 7 s after the drag, long enough for the nap's wait to end
        // and the step to move to Tap.
        Wait(4);
        Assert.Equal(ActivityManager.ACTION.Tap, Step(c));
        // A drag through only the character's name acts as a tap on it.
        Commands.Drag(new[] { c.name });
        // This is checked with no Wait, so the tap moves the step on at once.
        Assert.Equal(ActivityManager.ACTION.Reward, Step(c));
        Assert.False(c.m_SleepingClothes.activeSelf);
        Commands.Drag(new[] { c.name });
        Assert.Null(c.CurrentActivity);
        // The nap pays 15 coins and counts as one completed activity.
        Assert.Equal(coins + 15, Singleton<ProgressionManager>.Instance.Coins);
        Assert.Equal(1, Singleton<GameplayManager>.Instance.m_ActivitiesComplete);
    }

    [Fact]
    public void UpgradedFurnitureAddsItsCoinsOrShortensItsWaitAndABusyCharacterCannotBeDragged()
    {
        Singleton<ItemsManager>.Instance.GetFurniture(ItemsManager.TYPE.DeskTV).Upgrade();
        Singleton<ItemsManager>.Instance.GetFurniture(ItemsManager.TYPE.Sofa_1).Upgrade();
        OnlyActivity(ActivityManager.TYPE.WatchTV);
        StartDay();
        CharacterBehavior c = WaitForNeed();
        Commands.Drag(new[] { c.name, "DeskTV" });
        Wait(3);
        Assert.Equal(ActivityManager.ACTION.Wait, Step(c));
        // The upgrade shortens the wait: 5 s × 0.75 = 3.75 s.
        Assert.Equal(5f * 0.75f, c.CurrentActivity.m_CurrentWait);
        Vector3 seat = c.transform.position;
        // While seated in the activity the character cannot move. The drag to the floor below is
        // ignored, and the position stays the same.
        Assert.False(c.CanMove);
        Commands.Drag(new[] { c.name, "Floor" });
        Wait(1);
        Assert.Equal(seat, c.transform.position);
        // This makes 7 s after the 3 s walk, past the 3.75 s wait, so the step has reached Reward.
        Wait(3);
        Assert.Equal(ActivityManager.ACTION.Reward, Step(c));
        int coins = Singleton<ProgressionManager>.Instance.Coins;
        Commands.Drag(new[] { c.name });
        // The upgraded DeskTV pays 10 for this watch-TV activity.
        Assert.Equal(coins + 10, Singleton<ProgressionManager>.Instance.Coins);

        // This builds a nap by hand, with reward 15 and a single Reward step on the upgraded
        // Sofa_1, to read the coin bonus directly from EndTask.
        ActivityManager.Activity nap = new ActivityManager.Activity { m_ActivityReward = 15, m_ActionFurniture = new System.Collections.Generic.List<FurnitureBehavior> { Singleton<ItemsManager>.Instance.GetFurniture(ItemsManager.TYPE.Sofa_1) },
            m_Action = new System.Collections.Generic.List<ActivityManager.Activity.Action> { new ActivityManager.Activity.Action { _Action = ActivityManager.ACTION.Reward, _Item = ItemsManager.TYPE.Sofa_1 } } };
        Activities.oAllActivity.Add(nap);
        c.StartActivity(nap);
        // The activity is tied to c both through StartActivity and through m_AffectedChar before
        // EndTask is called.
        nap.m_AffectedChar = c;
        // 15 from the reward plus 1 from the upgraded sofa gives 16.
        Assert.Equal(16, Activities.EndTask(nap));
    }

    [Fact]
    public void ABoxedFurnitureIsOpenedByTheCharacterSentToIt()
    {
        // The save entry is changed before StartDay, so the day begins with the bed unlocked but
        // still boxed.
        ProgressionManager.FurnitureInfo bed = Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)ItemsManager.TYPE.Bed];
        bed.m_Unlock = true;
        bed.m_InBox = true;
        StartDay();
        CharacterBehavior c = WaitForNeed();
        FurnitureBehavior furniture = Singleton<ItemsManager>.Instance.GetFurniture(ItemsManager.TYPE.Bed);
        // The need that arises is opening the box, and it is held by the character itself, not by
        // an activity.
        Assert.Same(furniture, c.m_FurnitureToOpen);
        Commands.Drag(new[] { c.name, "Bed" });
        Wait(3);
        // After opening, the furniture model shows, the box hides, and the character is free
        // again.
        Assert.True(furniture.IsActive);
        Assert.True(furniture.m_Furniture.activeSelf);
        Assert.False(furniture.m_Box.activeSelf);
        Assert.Null(c.m_FurnitureToOpen);
        Assert.False(c.bIsInActivity);
    }

    [Fact]
    public void TheSafesCoinsAreTakenByACharacterWalkedOntoIt()
    {
        OnlyActivity(ActivityManager.TYPE.Read);
        StartDay();
        // Twenty-one simulated seconds let the safe gather 2 coins. Only Read activities remain,
        // which keeps the other activities out of the count.
        Wait(21);
        SafeBehavior safe = Object.FindObjectOfType<SafeBehavior>();
        Assert.Equal(2, safe.CurrentCoin);
        int coins = Singleton<ProgressionManager>.Instance.Coins;
        Commands.Drag(new[] { "Anna", "Safe" });
        Wait(3);
        Assert.Equal(0, safe.CurrentCoin);
        // The 2 coins in the safe pay 20 to the player.
        Assert.Equal(coins + 20, Singleton<ProgressionManager>.Instance.Coins);
    }

    [Fact]
    public void ACustomisedLookIsSaved()
    {
        ToMainMenu();
        Commands.Drag(new[] { "Anna" });
        Wait(1);
        // On the main menu, tapping the character opens its customisation popup.
        Assert.NotNull(Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.CustomizationPopup));
        Press("OnClick_Hair_Next");
        // Stepping back through the tops lands on index 2.
        Press("OnClick_Top_Back");
        Assert.True(Anna.m_Hairs[1].activeSelf);
        Assert.True(Anna.m_Tops[2].activeSelf);
        Press("OnClick_OK");

        // Restart reloads from the save, so these checks show that OK stored the look and that it
        // is applied again on load.
        Restart();
        Assert.Equal(1, Singleton<ProgressionManager>.Instance.GetCharacterInfo(0).m_Hair);
        Assert.True(Anna.m_Hairs[1].activeSelf);
        Assert.False(Anna.m_Hairs[0].activeSelf);
        Assert.Equal(2, Singleton<ProgressionManager>.Instance.GetCharacterInfo(0).m_Top);
    }

    [Fact]
    public void APinchZoomsInAndOutWithinTheCameraLimitsAndADragStillMovesACharacterAfterIt()
    {
        StartDay();
        CameraManager manager = Singleton<CameraManager>.Instance;
        Camera camera = manager.GetComponent<Camera>();
        Assert.Equal(60f, camera.fieldOfView);
        // A positive pinch narrows the field of view. 300 overshoots, so it clamps to mMinFOV.
        Commands.Pinch(300);
        Assert.Equal(manager.mMinFOV, camera.fieldOfView);
        Commands.Pinch(-300);
        Assert.True(camera.fieldOfView > 60f);
        // A second widening pinch clamps at mMaxFOV.
        Commands.Pinch(-300);
        Assert.Equal(manager.mMaxFOV, camera.fieldOfView);
        Vector3 start = Anna.transform.position;
        Commands.Drag(new[] { "Anna", "Floor" });
        Wait(3);
        Assert.NotEqual(start, Anna.transform.position);

        // A second finger, or a release where the ray hits nothing, ends the drag as a release,
        // dropped where it ends and not where the last release was: a tap on Ben.
        Commands.Drag(new[] { "Ben" });
        Vector3 nothing = new Vector3(Screen.width / 2f, Screen.height - 5f, 0);
        foreach (bool secondFinger in new[] { true, false })
        {
            start = Anna.transform.position;
            // The drag starts 2 units above the character and aims 8 units further along z.
            Vector3 from = camera.WorldToScreenPoint(start + Vector3.up * 2f), to = camera.WorldToScreenPoint(start + new Vector3(0, 0, 8f));
            // This moves in 11 steps with the button held, so the input sees a continuous drag.
            for (int i = 0; i <= 10; i++)
            {
                Engine.SetMouse(Vector3.Lerp(from, to, i / 10f), true);
                Engine.Step();
            }
            if (secondFinger) Engine.SetTouches(new Vector2(to.x, to.y), new Vector2(to.x + 100f, to.y));
            else Engine.SetMouse(nothing, true);
            Engine.Step();
            // This clears the touches and releases the button, completing the end of the drag.
            Engine.SetTouches();
            Engine.SetMouse(nothing, false);
            Engine.Step();
            // After the drop the character is back on the player layer.
            Assert.Equal(InputManager.s_PlayerLayer, Anna.gameObject.layer);
            Wait(3);
            Assert.NotEqual(start, Anna.transform.position);
        }
        // None of these drags or drops counted as a kiss.
        Assert.Equal(0, Singleton<GameplayManager>.Instance.m_KissesMaded);
    }

    [Fact]
    public void ASecondKissWithinTheCooldownDoesNotCount()
    {
        OnlyActivity(ActivityManager.TYPE.Read);
        StartDay();
        int coins = Singleton<ProgressionManager>.Instance.Coins;
        // Dropping Anna onto Ben makes a kiss. It pays 1 coin and starts the kiss cooldown.
        Commands.Drag(new[] { "Anna", "Ben" });
        Wait(3);
        Assert.Equal(1, Singleton<GameplayManager>.Instance.m_KissesMaded);
        Assert.Equal(coins + 1, Singleton<ProgressionManager>.Instance.Coins);
        Assert.False(Singleton<CharacterManager>.Instance.bCanKiss);
        // Ben is dragged over the floor and onto Anna within the cooldown, so neither the kiss
        // count nor the coins change.
        Commands.Drag(new[] { "Ben", "Floor", "Anna" });
        Wait(3);
        Assert.Equal(1, Singleton<GameplayManager>.Instance.m_KissesMaded);
        Assert.Equal(coins + 1, Singleton<ProgressionManager>.Instance.Coins);
        // About 26 s after the first kiss, the cooldown has run out.
        Wait(20);
        Assert.True(Singleton<CharacterManager>.Instance.bCanKiss);
    }
}
