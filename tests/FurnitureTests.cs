/*
 * Plays the host's house from the main menu into a day and checks furniture purchases made through
 * the ColorPickerWindow and the SafeUpgradePopup. The tests check coins spent, colours owned,
 * equipped and previewed, the boxed arrival of new furniture, and the house level and character it
 * unlocks. They also check SafeBehavior's coin cap and its last upgrade level. Windows open by
 * dragging a named piece of furniture with Commands.Drag. Buttons are driven through Press, which
 * expects Commands.Button to report nothing for that message.
 */
using UnityEngine;
using Xunit;

public class FurnitureTests : HouseTest
{
    static ProgressionManager Progression { get { return Singleton<ProgressionManager>.Instance; } }
    static FurnitureBehavior Furniture(ItemsManager.TYPE type) { return Singleton<ItemsManager>.Instance.GetFurniture(type); }
    /// <summary>
    /// The shown colour is read from the material of the first renderer only.
    /// </summary>
    static Color Shown(FurnitureBehavior f) { return f.m_Renderers[0].material.color; }
    static Color Colour(ColorManager.COLORS c) { return ColorManager.Instance.GetColor(c); }

    /// <summary>
    /// Waits 3 s into the day before the drag and 1 s for the window to open. A null window stays
    /// null through the cast.
    /// </summary>
    static ColorPickerWindow OpenPicker(string furniture)
    {
        Wait(3);
        Commands.Drag(new[] { furniture });
        Wait(1);
        return (ColorPickerWindow)Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.ColorPickerWindow);
    }

    [Fact]
    public void BuyingAColourSpendsItsCostAndEquipsItUnlessCoinsFallShort()
    {
        StartDay();
        FurnitureBehavior sofa = Furniture(ItemsManager.TYPE.Sofa_1);
        Assert.NotNull(OpenPicker("Sofa"));
        Press("Click_Color01");
        Wait(1);
        // Buying a colour closes the picker.
        Assert.Null(Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.ColorPickerWindow));
        Assert.Equal(70, Progression.Coins);
        // Index 1 of m_ShopData belongs to the colour bought with Click_Color01; the default
        // colour at index 0 is no longer equipped, and the sofa shows green.
        Assert.True(sofa.m_ShopData[1].Owned && sofa.m_ShopData[1].Equipped);
        Assert.False(sofa.m_ShopData[0].Equipped);
        Assert.Equal(Colour(ColorManager.COLORS.Green), Shown(sofa));

        Progression.Coins = 39;
        OpenPicker("Sofa");
        // With 39 coins the Click_Color02 button is disabled. Its preview still shows blue, and
        // Click_Cancel restores green without buying or spending.
        Assert.Equal("the button that sends Click_Color02 is disabled", Commands.Button("Click_Color02"));
        Press("Click_Preview_Color02");
        Assert.Equal(Colour(ColorManager.COLORS.Blue), Shown(sofa));
        Press("Click_Cancel");
        Assert.Equal(Colour(ColorManager.COLORS.Green), Shown(sofa));
        Assert.False(sofa.m_ShopData[2].Owned);
        Assert.Equal(39, Progression.Coins);
    }

    [Fact]
    public void TheListScrollsAndAnUpgradeSwitchesToTheLargerLayoutThatWraps()
    {
        StartDay();
        ColorPickerWindow picker = OpenPicker("Sofa");
        // The list starts at the top, so no Click_Top button exists. Two Click_Bottom presses
        // reach the end, where no Click_Bottom remains and the third slot shows Royal_Blue.
        Assert.Equal("no button sends Click_Top", Commands.Button("Click_Top"));
        Press("Click_Bottom");
        Press("Click_Bottom");
        Assert.Equal("no button sends Click_Bottom", Commands.Button("Click_Bottom"));
        Assert.Equal(Colour(ColorManager.COLORS.Royal_Blue), picker.m_ColorsDisplay3[2].m_ColorSprite.color);

        // The upgrade swaps m_3Colors for m_4Colors and hides both upgrade cost labels. The fourth
        // slot of the larger layout then shows Pink with the frameUnpackOn frame.
        Press("Click_Upgrade");
        Assert.Equal(50, Progression.Coins);
        Assert.True(Furniture(ItemsManager.TYPE.Sofa_1).IsUpgrade);
        Assert.True(picker.m_4Colors.activeSelf);
        Assert.False(picker.m_3Colors.activeSelf);
        Assert.False(picker.m_CostUpgrade.gameObject.activeInHierarchy);
        Assert.False(picker.m_CostUpgrade_Little.gameObject.activeInHierarchy);
        Assert.Equal(Colour(ColorManager.COLORS.Pink), picker.m_ColorsDisplay4[3].m_ColorSprite.color);
        Assert.Equal("frameUnpackOn", picker.m_ColorsDisplay4[3].m_FrameSprite.spriteName);
    }

    [Fact]
    public void ABoughtFurnitureArrivesBoxedAndCountsForTheHouseLevel()
    {
        StartDay();
        FurnitureBehavior bed = Furniture(ItemsManager.TYPE.Bed);
        // An unbought bed shows its purchase tile and is inactive, and character 2 does not exist
        // yet.
        Assert.True(bed.m_PurchaseTile.activeSelf);
        Assert.False(bed.IsActive);
        Assert.False(Singleton<CharacterManager>.Instance.GetCharacter(2) != null);
        OpenPicker("Bed");
        // Buying a colour boxes the bed and hides its tile. The purchase counts one
        // FurnitureAdded, which gives house level 1 and activates character 2.
        Press("Click_Color00");
        Assert.True(bed.IsInBox);
        Assert.True(bed.m_Box.activeSelf);
        Assert.False(bed.m_PurchaseTile.activeSelf);
        Assert.Equal(40, Progression.Coins);
        Assert.Equal(1, Progression.FurnitureAdded);
        Assert.Equal(1, HouseLevelManager.Instance.CurrentLevelHouse);
        Assert.True(Singleton<CharacterManager>.Instance.GetCharacter(2).gameObject.activeSelf);
    }

    [Fact]
    public void TheSafeFillsToItsMaximumAndItsUpgradesStopAtTheLastLevel()
    {
        StartDay();
        SafeBehavior safe = Object.FindObjectOfType<SafeBehavior>();
        // After 45 s the SafeBehavior holds 3 coins, its maximum, and its bubble shows 3 and
        // Maxed.
        Wait(45);
        Assert.Equal(3, safe.CurrentCoin);
        SafeBubble bubble = Object.FindObjectOfType<SafeBubble>();
        Assert.Equal("3", bubble.m_Coin_Blue.text);
        Assert.Equal("Maxed", bubble.m_Maxed.text);
        // 300 coins pay for exactly two upgrades and leave 0. After the second, CanUpgrade is
        // false, the popup shows its maxed part and max label, and no Click_Upgrade button
        // remains.
        Progression.Coins = 300;
        Commands.Drag(new[] { "Safe" });
        Wait(1);
        SafeUpgradePopup popup = (SafeUpgradePopup)Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.SafeUpgradePopup);
        Assert.False(popup.m_MaxLabel.gameObject.activeInHierarchy);
        Press("Click_Upgrade");
        Press("Click_Upgrade");
        Assert.Equal(0, Progression.Coins);
        Assert.Equal(2, Progression.UpgradeSafe);
        Assert.False(safe.CanUpgrade);
        Assert.False(popup.m_Upgrade.activeSelf);
        Assert.True(popup.m_Maxed.activeSelf);
        Assert.True(popup.m_MaxLabel.gameObject.activeInHierarchy);
        Assert.False(popup.m_CostLabel.gameObject.activeInHierarchy);
        Assert.Equal("no button sends Click_Upgrade", Commands.Button("Click_Upgrade"));
    }
}
