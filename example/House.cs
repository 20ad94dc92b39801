/*
 * Assembles in code the objects and settings a scene would otherwise hold, under one root kept
 * inactive until the end, so no Awake runs before the fields it reads are set. Build fixes the
 * screen and adds the managers in their wake order. It then wires the cameras and window layers,
 * lays down the floor, furniture, safe and characters, and adds the activities last. Each later
 * part takes references made earlier. The private helpers each create one piece under a parent and
 * return it for wiring, and the host's commands find objects by the names given here.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds, in code, the small house that the scene would hold: the managers with their settings,
/// the cameras, a floor, furniture, a safe and the characters. Everything is made under one
/// inactive root and woken at once, as a scene is.
/// </summary>
public static class House
{
    /// <summary>
    /// Index of Unity's built-in UI layer; it is put on the two window layers made under the UI
    /// camera.
    /// </summary>
    public const int UILayer = 5;

    public static GameObject Build()
    {
        // Comes first because ApplicationManager.Awake reads the screen when the root wakes, and
        // the UI camera's size below is chosen to match its height. At 1280 by 720 and 96 dpi the
        // diagonal is sqrt(13.33² + 7.5²), about 15.3 inches, above the 5-inch limit, so
        // m_LittleDevice stays false.
        Engine.SetScreen(1280, 720, 96f);
        GameObject root = new GameObject("House");
        // Components added to an inactive object get no Awake until the root is switched on at the
        // end of Build.
        root.SetActive(false);

        // Managers, in the order they wake.
        GameObject managers = Child(root, "Managers", Vector3.zero);
        Add<SaveGameManager>(managers);
        Add<FabricManager>(managers);
        Add<LocalizationManager>(managers);
        ProgressionManager progression = Add<ProgressionManager>(managers);
        progression.m_StartCoins = 100;
        // Only the DeskTV and Sofa_1 types are listed; the Bed built below is not.
        progression.m_StartFurniture = new List<ItemsManager.TYPE> { ItemsManager.TYPE.DeskTV, ItemsManager.TYPE.Sofa_1 };
        ColorManager colors = Add<ColorManager>(managers);
        colors.m_ColorDatas = new List<ColorManager.ColorData>();
        // One row per color, giving red, green and blue from 0 to 1. Row i becomes the color whose
        // COLORS value is i, so the 20 rows must keep the enum's order.
        float[][] rgb = { new[] { 1f, .6f, .8f }, new[] { .3f, .8f, .3f }, new[] { 1f, 1f, 1f }, new[] { 1f, .8f, .6f }, new[] { 1f, .9f, .2f },
            new[] { .8f, .8f, .8f }, new[] { .3f, .5f, 1f }, new[] { 0f, 0f, 0f }, new[] { .3f, .3f, .3f }, new[] { .1f, .2f, .8f },
            new[] { .1f, .4f, .1f }, new[] { .5f, .3f, .1f }, new[] { 1f, .5f, 0f }, new[] { .9f, .1f, .1f }, new[] { .8f, .6f, 1f },
            new[] { 1f, .8f, .9f }, new[] { 1f, .85f, .7f }, new[] { 1f, .9f, .8f }, new[] { .7f, .5f, .3f }, new[] { 0f, 1f, 1f } };
        for (int i = 0; i < rgb.Length; i++)
            colors.m_ColorDatas.Add(new ColorManager.ColorData { m_ColorID = (ColorManager.COLORS)i, m_Color = new Color(rgb[i][0], rgb[i][1], rgb[i][2]) });
        Add<UpgradeManager>(managers);
        // The tutorials' saved flags are read before the house level opens its tutorial.
        TutorialManager tutorials = Add<TutorialManager>(managers);
        tutorials.m_UseLocalisation = true;
        GameObject tutorialImage = Child(root, "TutorialImage", Vector3.zero);
        tutorialImage.SetActive(false);
        // Makes one entry per TUTORIAL_ID value, with text keys built from the value's name: for
        // Hello the title is ID_Tuto_Hello_Title and the message ID_Tuto_Hello. All entries share
        // the one inactive image, and every entry except Hello and FirstKiss shows in help.
        tutorials.m_ListTutos = System.Enum.GetValues(typeof(TutorialManager.TUTORIAL_ID)).Cast<TutorialManager.TUTORIAL_ID>()
            .Select(id => new TutorialManager.TutorialData { m_Tuto_ID = id, m_Title = "ID_Tuto_" + id + "_Title", m_Message = "ID_Tuto_" + id, m_Image = tutorialImage,
                m_ShowInHelp = id != TutorialManager.TUTORIAL_ID.Hello && id != TutorialManager.TUTORIAL_ID.FirstKiss }).ToList();
        HouseLevelManager levels = Add<HouseLevelManager>(managers);
        // Level takes the furniture count, the coin bonus and the friend count in that order. The
        // five entries raise the count through 0, 1, 2, 4 and 6 and the bonus from 1 to 1.5.
        levels.m_HouseLevelData = new List<HouseLevelManager.HouseLevelData>
        {
            Level(0, 1f, 0), Level(1, 1.1f, 1), Level(2, 1.2f, 1), Level(4, 1.3f, 2), Level(6, 1.5f, 4),
        };
        Add<ItemsManager>(managers);
        Add<CharacterManager>(managers);
        Add<Pathfinder>(managers);
        TimeManager time = Add<TimeManager>(managers);
        time.m_PhaseLength = 60f;
        GameObject lights = Child(root, "Lights", Vector3.zero);
        // Creates the three lightmap objects under Lights and hands them over in the order
        // Morning, Afternoon, Evening.
        time.m_Lightmaps = new[] { "Morning", "Afternoon", "Evening" }.Select(name => Child(lights, name, Vector3.zero)).ToList();
        // Only Morning starts active.
        foreach (GameObject light in time.m_Lightmaps) light.SetActive(light.name == "Morning");
        Add<FxManager>(managers)._mFxList = new List<Animation>();

        // Cameras: the gameplay camera looks east over the house; the UI camera holds the window
        // layers far under it.
        GameObject gameplayCam = Child(root, "GameplayCamera", new Vector3(40, 35, -75));
        Camera cam = Add<Camera>(gameplayCam);
        cam.fieldOfView = 60f;
        // CameraManager later finds this child by the name Listener, so the two names must agree.
        Child(gameplayCam, "Listener", Vector3.zero);
        GameObject uiCam = Child(root, "UICamera", new Vector3(0, -1000, -10));
        Camera ui = Add<Camera>(uiCam);
        ui.orthographic = true;
        // A size of 360 is half the 720-pixel height set above, so one world unit under the UI
        // camera spans one screen pixel.
        ui.orthographicSize = 360f;
        WindowsManager windows = Add<WindowsManager>(managers);
        // Windows sits 10 units in front of the UI camera and Popups 5, nearer to it.
        // Commands.OpenWindows walks the layers in list order, so keeping Windows first is what
        // makes popups count as above windows.
        windows.m_Displays = new List<WindowsManager.DisplayInfo>
        {
            new WindowsManager.DisplayInfo { m_Camera = ui, m_Layers = new List<Transform> { Child(uiCam, "Windows", new Vector3(0, 0, 10)).transform, Child(uiCam, "Popups", new Vector3(0, 0, 5)).transform } }
        };
        foreach (Transform layer in windows.m_Displays[0].m_Layers) layer.gameObject.layer = UILayer;
        InputManager input = Add<InputManager>(managers);
        // This is also the camera CharacterBehavior casts its drop ray through.
        input.m_DetectionCamera = cam;
        GameplayManager gameplay = Add<GameplayManager>(managers);
        gameplay.m_GameplayCam = gameplayCam.transform;
        gameplay.oSelectedObject = Add<SelectObject>(gameplayCam);
        CameraManager camera = Add<CameraManager>(gameplayCam);
        camera.mListenerZoom = gameplayCam.transform.Find("Listener");

        // The house: a floor, furniture, a safe and the characters.
        GameObject floor = Child(root, "Floor", new Vector3(90, -0.5f, -75));
        floor.layer = InputManager.s_navMesh;
        // The floor box is 1 high and centred at y -0.5, so its top lies at y 0, where everything
        // else stands. It spans x 50 to 130 and z -105 to -45, which covers the furniture, the
        // safe and the characters.
        Add<BoxCollider>(floor).size = new Vector3(80, 1, 60);

        // After the upgrade type and its cost, each Shop entry gives a color and its price. The
        // first color of DeskTV and of Sofa costs 0, while the Bed's cheapest costs 60.
        Furniture(root, "DeskTV", ItemsManager.TYPE.DeskTV, new Vector3(100, 0, -90), UpgradeManager.TYPE.Less_Time, 60,
            Shop(ColorManager.COLORS.Black, 0), Shop(ColorManager.COLORS.White, 20), Shop(ColorManager.COLORS.Red, 40));
        Furniture(root, "Sofa", ItemsManager.TYPE.Sofa_1, new Vector3(100, 0, -60), UpgradeManager.TYPE.More_Coins, 50,
            Shop(ColorManager.COLORS.Pink, 0), Shop(ColorManager.COLORS.Green, 30), Shop(ColorManager.COLORS.Blue, 40),
            Shop(ColorManager.COLORS.Yellow, 60), Shop(ColorManager.COLORS.Royal_Blue, 80));
        Furniture(root, "Bed", ItemsManager.TYPE.Bed, new Vector3(115, 0, -75), UpgradeManager.TYPE.Less_Time, 80,
            Shop(ColorManager.COLORS.Lilac, 60), Shop(ColorManager.COLORS.Cyan, 70), Shop(ColorManager.COLORS.Brown, 90));

        GameObject safe = Child(root, "Safe", new Vector3(80, 0, -95));
        SafeBehavior safeBehavior = Add<SafeBehavior>(safe);
        // Upgrade levels in order: the first is free, and each later one costs more, shortens the
        // time between spawns (10, 8, 6) and raises the coin cap (3, 5, 8).
        safeBehavior.m_SafeUpgrades = new[]
        {
            new SafeBehavior.SafeUpgrade { m_Cost = 0, m_TimeBetweenSpawn = 10f, m_CoinsMax = 3 },
            new SafeBehavior.SafeUpgrade { m_Cost = 100, m_TimeBetweenSpawn = 8f, m_CoinsMax = 5 },
            new SafeBehavior.SafeUpgrade { m_Cost = 200, m_TimeBetweenSpawn = 6f, m_CoinsMax = 8 },
        };
        // The content box sits at Safe, Content, SafeContent. CharacterBehavior.ReachDropTarget
        // climbs two parents from a hit collider to find SafeBehavior, so this nesting must stay.
        safeBehavior.oCollider = Collider(Child(safe, "Content", Vector3.zero), "SafeContent", InputManager.s_InteractiveLayer, new Vector3(4, 4, 4));
        Collider(Child(safe, "Tile", Vector3.zero), "SafeTile", InputManager.s_Purchase, new Vector3(5, 0.2f, 5));

        // The index picks each character's saved info and HUD slot; a character that is still
        // locked hides itself when it wakes.
        Character(root, "Anna", 0, new Vector3(85, 0, -70));
        Character(root, "Ben", 1, new Vector3(85, 0, -80));
        Character(root, "Friend", 2, new Vector3(75, 0, -75));

        ActivityManager activities = Add<ActivityManager>(managers);
        activities.mTimeBetweenActivity = 20f;
        activities.mTimeRandom = 5f;
        // Each activity opens with Trace, which CharacterBehavior ends when the character arrives
        // at the furniture, and closes with Reward, which a tap ends. Nap also waits for a Tap and
        // changes into sleeping clothes and back.
        activities.oAllActivity = new List<ActivityManager.Activity>
        {
            Activity(ActivityManager.TYPE.WatchTV, 10, ItemsManager.TYPE.DeskTV,
                Step(ActivityManager.ACTION.Trace), Step(ActivityManager.ACTION.MovePlayerTo, move: new Vector3(100, 0, -86)),
                Step(ActivityManager.ACTION.PlayAnim, CharacterBehavior.ANIMATION.Couch), Step(ActivityManager.ACTION.Wait, wait: 5f),
                Step(ActivityManager.ACTION.StopAnim, CharacterBehavior.ANIMATION.Couch), Step(ActivityManager.ACTION.Reward)),
            Activity(ActivityManager.TYPE.Nap, 15, ItemsManager.TYPE.Sofa_1,
                Step(ActivityManager.ACTION.Trace), Step(ActivityManager.ACTION.ChangeClothes, clothes: CharacterBehavior.CLOTHES_SPECIAL.Sleeping),
                Step(ActivityManager.ACTION.PlayAnim, CharacterBehavior.ANIMATION.Nap), Step(ActivityManager.ACTION.Wait, wait: 4f),
                Step(ActivityManager.ACTION.Tap), Step(ActivityManager.ACTION.StopAnim, CharacterBehavior.ANIMATION.Nap),
                Step(ActivityManager.ACTION.ChangeClothes, clothes: CharacterBehavior.CLOTHES_SPECIAL.None), Step(ActivityManager.ACTION.Reward)),
            Activity(ActivityManager.TYPE.Read, 20, ItemsManager.TYPE.Bed,
                Step(ActivityManager.ACTION.Trace), Step(ActivityManager.ACTION.PlayAnim, CharacterBehavior.ANIMATION.CouchRead),
                Step(ActivityManager.ACTION.Wait, wait: 6f), Step(ActivityManager.ACTION.StopAnim, CharacterBehavior.ANIMATION.CouchRead),
                Step(ActivityManager.ACTION.Reward)),
        };
        // Added last; its Start pushes the loading window through WindowsManager, which exists by
        // then.
        Add<ApplicationManager>(managers);

        // Activating the root wakes every active component at once; objects switched off above,
        // such as the tutorial image and two of the lightmaps, stay off.
        root.SetActive(true);
        return root;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    static BoxCollider Collider(GameObject parent, string name, int layer, Vector3 size)
    {
        // The child is lifted by half the box height so the box rests on the parent's origin: a
        // size y of 3 puts the child at y 1.5 and the box spans 0 to 3.
        GameObject go = Child(parent, name, new Vector3(0, size.y / 2, 0));
        go.layer = layer;
        BoxCollider box = Add<BoxCollider>(go);
        box.size = size;
        return box;
    }

    static HouseLevelManager.HouseLevelData Level(int furniture, float bonus, int friends)
    {
        return new HouseLevelManager.HouseLevelData { m_FurnitureAddedNedded = furniture, m_Bonus_Coins = bonus, m_FriendsCharacters = friends };
    }

    static BaseFurniture.ShopData Shop(ColorManager.COLORS color, int cost)
    {
        return new BaseFurniture.ShopData { m_ColorID = color, m_Cost = cost };
    }

    /// <summary>
    /// Builds a FurnitureBehavior with three children, Model, PurchaseTile and Box, each holding
    /// its own collider named after the furniture, such as DeskTVModel, DeskTVTile and DeskTVBox.
    /// Model and Box are on the interactive layer and the tile is on the purchase layer.
    /// </summary>
    static void Furniture(GameObject root, string name, ItemsManager.TYPE type, Vector3 position, UpgradeManager.TYPE upgrade, int upgradeCost, params BaseFurniture.ShopData[] shop)
    {
        GameObject go = Child(root, name, position);
        FurnitureBehavior furniture = Add<FurnitureBehavior>(go);
        furniture._ItemType = type;
        furniture.m_TypeUpgrade = upgrade;
        furniture.m_CostUpgrade = upgradeCost;
        furniture.m_ShopData = shop.ToList();
        furniture.m_Furniture = Child(go, "Model", Vector3.zero);
        Collider(furniture.m_Furniture, name + "Model", InputManager.s_InteractiveLayer, new Vector3(6, 3, 6));
        furniture.m_Renderers = new Renderer[] { Add<MeshRenderer>(furniture.m_Furniture) };
        furniture.m_PurchaseTile = Child(go, "PurchaseTile", Vector3.zero);
        Collider(furniture.m_PurchaseTile, name + "Tile", InputManager.s_Purchase, new Vector3(6, 0.2f, 6));
        furniture.m_Box = Child(go, "Box", Vector3.zero);
        Collider(furniture.m_Box, name + "Box", InputManager.s_InteractiveLayer, new Vector3(3, 3, 3));
    }

    static void Character(GameObject root, string name, int index, Vector3 position)
    {
        GameObject go = Child(root, name, position);
        go.layer = InputManager.s_PlayerLayer;
        BoxCollider box = Add<BoxCollider>(go);
        box.size = new Vector3(2, 4, 2);
        // The 2 by 4 by 2 box is centred at y 2, so it covers the character from its feet at 0 up
        // to 4, on the player layer that the drop ray can hit.
        box.center = new Vector3(0, 2, 0);
        Add<Animator>(go);
        CharacterBehavior character = Add<CharacterBehavior>(go);
        character.mCharacterIndex = index;
        character.oTrailRenderer = Add<TrailRenderer>(Child(go, "Trail", Vector3.zero));
        // One hand prop per ITEMS value, so every value ActiveItem can receive has a slot.
        character.m_Items = Variants(go, "Item", System.Enum.GetValues(typeof(ActivityManager.ITEMS)).Length);
        // Three variants per look part, named Hair0 to Hair2 and so on; Cycle wraps choices within
        // these counts.
        character.m_Hairs = Variants(go, "Hair", 3);
        character.m_Heads = Variants(go, "Head", 3);
        character.m_Tops = Variants(go, "Top", 3);
        character.m_Bottoms = Variants(go, "Bottom", 3);
        character.m_Shoes = Variants(go, "Shoes", 3);
        character.m_SwimmingClothes = Child(go, "Swimming", Vector3.zero);
        character.m_SleepingClothes = Child(go, "Sleeping", Vector3.zero);
        character.m_TrainingClothes = Child(go, "Training", Vector3.zero);
    }

    /// <summary>
    /// Returns count children named after their index, such as Top0, Top1 and Top2, in index order.
    /// </summary>
    static GameObject[] Variants(GameObject parent, string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Child(parent, name + i, Vector3.zero)).ToArray();
    }

    static ActivityManager.Activity Activity(ActivityManager.TYPE type, int reward, ItemsManager.TYPE item, params ActivityManager.Activity.Action[] steps)
    {
        // Every step gets the activity's furniture type, so each step points at the same item.
        foreach (ActivityManager.Activity.Action step in steps) step._Item = item;
        return new ActivityManager.Activity { m_ActivityType = type, m_ActivityReward = reward, m_Action = steps.ToList() };
    }

    /// <summary>
    /// The defaults are Generic, no wait, a zero move and no clothes change. Callers name only what
    /// a step uses, as in Step(ACTION.Wait, wait: 5f).
    /// </summary>
    static ActivityManager.Activity.Action Step(ActivityManager.ACTION action, CharacterBehavior.ANIMATION animation = CharacterBehavior.ANIMATION.Generic,
        float wait = 0f, Vector3 move = default(Vector3), CharacterBehavior.CLOTHES_SPECIAL clothes = CharacterBehavior.CLOTHES_SPECIAL.None)
    {
        return new ActivityManager.Activity.Action { _Action = action, _Animation = animation, _WaitTime = wait, m_MovePlayerToPos = move, m_ChangeClothingTo = clothes };
    }
}
