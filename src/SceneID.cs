/// <summary>
/// Lists scene identifiers, from None through launcher, gameplay, navigation and test scenes to
/// three lightmap variants; values are implicit, so each member's number follows its position.
/// </summary>
public class SceneID
{
	public enum ID
	{
		None,
		ApplicationLauncher,
        Gameplay,
        Navigation,
        TestAchievementManager,
        TestFabricManager,
        TestLocalizationManager,
        TestPoolManager,
        TestSaveGameManager,
        TestWindowManager,
        UIWindows,
        WindowTest,
		TestMecanim,
		TestDevice,
		Prelauncher,
        TestSpriteRenderer,
        TestPurchaseManager,
        TextureTest,
        testSubstance,
        PlayerPath,
        testLightmap,
		Lightmap_Dusk,
		Lightmap_Dawn,
		Lightmap_Day
    }    
}
