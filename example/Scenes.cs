/*
 * Builds each scene's objects in code, named as the scripts and the player's words refer to them,
 * and fills the scripts' fields as a scene file would. Build starts every scene with the button
 * counter at zero, a UICamera and a LoadingScreen, then calls the scene's own builder. Each
 * builder first marks its scene number loaded through Application.LoadLevel. Button gives
 * clickable objects grid positions, which Player's Click uses as screen points. Menus and popups
 * start hidden, and their children are shown only with them.
 */
using System.Reflection;
using Parking;
using UnityEngine;

/// <summary>
/// Builds in code the objects of each scene that the scripts look up or are wired to, and fills their
/// inspector fields as the engine's loader would. Textures and sounds are blank placeholders; every
/// clickable object gets a BoxCollider at a place of its own on the screen.
/// </summary>
public static class Scenes
{
    /// <summary>The level scene's number in the build; the result screens belong to it.</summary>
    public const int LevelSceneNumber = 4;

    /// <summary>
    /// Index of the next free grid cell. It is reset by Build so the same scene always puts its
    /// buttons in the same places.
    /// </summary>
    private static int buttons;

    public static void Build(string scene)
    {
        buttons = 0;
        // Made once by earlier scenes and kept across loads.
        object[] singletons = { SaveScore.Instance, CustomizationManager.Instance, GameManager.Instance, AudioManager.Instance, UnibillManager.Instance };
        Make("UICamera", null).AddComponent<Camera>();
        Make("LoadingScreen", null).AddComponent<LoadingScreen>();
        switch (scene)
        {
            case "garage":
                Garage();
                break;
            case "level":
                Level();
                break;
            case "results":
                Results();
                break;
            default:
                // Program passes args[0] unchecked, so a mistyped scene name ends here.
                throw new System.ArgumentException("unknown scene " + scene + ": garage, level or results");
        }
    }

    private static void Garage()
    {
        Application.LoadLevel(Constants.CUSTOMIZE_MENU_SCENE_NUMBER);
        Label("MoneyLabel", null);
        CustomizeMenu menu = Make("CustomizeMenu", null).AddComponent<CustomizeMenu>();
        menu.CustomCam = Make("CustomCam", null);
        Make("Main Camera", menu.CustomCam);
        menu.EditSound = new AudioClip { name = "EditSound" };
        menu.PaintSound = new AudioClip { name = "PaintSound" };
        // One texture per catalogue item, named "car 0", "car 1", "car 2", with the counts taken
        // from Constants.
        menu.car_buttons = Textures("car", Constants.CARS_AVAILABLE_AMOUNT);
        menu.decal_buttons = Textures("decal", Constants.DECAL_AVAILABLE_AMOUNT);
        menu.roofAccessory_buttons = Textures("roof", Constants.ROOF_ACCESORY_AMOUNT);
        menu.glass_buttons = Textures("glass", Constants.GLASS_AVAILABLE_AMOUNT);
        menu.neon_buttons = Textures("neon", Constants.NEON_AVAILABLE_AMOUNT);
        menu.paint_buttons = Textures("paint", Constants.PAINT_AVAILABLE_AMOUNT);
        menu.wheel_buttons = Textures("wheel", Constants.WHEELS_AVAILABLE_AMOUNT);

        // The 13 selection buttons are its children, so they can be reached only after the menu is
        // shown.
        menu.SelectMenu = Hidden("SelectMenu", null);
        foreach (string name in new[] { "SelectCarMenu", "SelectRoofMenu", "SelectLicensePlateMenu", "SelectGlassMenu", "SelectPaintMenu",
            "SelectWheelMenu", "SelectDecalsMenu", "SelectedBody_1", "SelectWheelB", "SelectWheelColorB", "SelectGlassB", "SelectNeonB", "SelectPlay" })
        {
            Button(name, menu.SelectMenu);
        }
        Button("Shop_btn", null);
        Button("more_btn", null);
        Button("BackButton", null);
        menu.DoneButton = Button("DoneButton", null);
        menu.CarMenu = Hidden("CarMenu", null);
        menu.PaintMenu = Hidden("PaintMenu", null);
        menu.WheelMenu = Hidden("WheelMenu", null);
        menu.NeonMenu = Hidden("NeonMenu", null);
        menu.GlassMenu = Hidden("GlassMenu", null);
        menu.LicensePlateMenu = Hidden("LicensePlateMenu", null);
        // The plate input sits inside the hidden plate menu, so Player's "type" word reaches it
        // only once that menu is shown.
        menu.LicensePlateInput = Make("LicensePlateInput", menu.LicensePlateMenu).AddComponent<UIInput>();
        menu.PlateUnlock = Make("PlateUnlock", menu.LicensePlateMenu);
        menu.PlateLock = Make("PlateLock", menu.LicensePlateMenu);
        Button("LicensePlateUnlock", menu.PlateLock);

        menu.IconHolder = Hidden("IconHolder", null);
        // Each of the four slots is a button with an "Icon" texture child and a "Locked" child;
        // these repeated names become Icon#2, Locked#2 and so on in reports.
        menu.icons = new GameObject[4];
        for (int i = 0; i < menu.icons.Length; i++)
        {
            menu.icons[i] = Button("Icon_" + (i + 1), menu.IconHolder);
            Make("Icon", menu.icons[i]).AddComponent<UITexture>();
            Make("Locked", menu.icons[i]);
        }
        menu.Icon_Left = Button("Icon_Left", null);
        menu.Icon_Right = Button("Icon_Right", null);
        menu.Icon_Unlock = Button("Icon_Unlock", null);
        // The unlock button starts hidden, and its cost label with it.
        menu.Icon_Unlock.SetActive(false);
        Label("CostLabel", menu.Icon_Unlock);

        // Each popup starts hidden with its named buttons as children.
        menu.NMM = Popup("NMM", "Money_No", "Money_Yes");
        menu.RGO = Popup("RGO", "Rate_Yes", "Rate_Later", "Rate_Never");
        menu.SpecialOffer = Popup("SpecialOffer", "OfferBG", "OfferQuit");
        menu.LimitedOffer = Popup("LimitedOffer", "LimitedBG", "LimitedQuit");
    }

    private static void Level()
    {
        Application.LoadLevel(LevelSceneNumber);
        HUD_CameraScript hud = Make("UI Root", null).AddComponent<HUD_CameraScript>();
        hud.StartCamPosition = new Vector3(20, 180, 0);
        LevelManager();
        GameObject arrow = Make("Arrow", null);
        arrow.AddComponent<DirectionalArrow>();
        arrow.AddComponent<Renderer>().enabled = false;

        GameObject mainCar = Make("MainCar", null);
        mainCar.AddComponent<MainCarScript>();
        GameObject rig = Make("Car Camera Rig1", mainCar);
        rig.AddComponent<AutoCam>();
        rig.AddComponent<ProtectCameraFromWallClip>().originalDist = 5;
        // Two nested objects both named Pivot; the second is reported as Pivot#2.
        Make("Pivot", Make("Pivot", rig));

        RotatableGuiItem steering = Make("SteeringWheel", null).AddComponent<RotatableGuiItem>();
        steering.texture = new Texture2D(256, 256) { name = "wheel" };
        // The wheel's texture component sits on the same object as the script that turns it.
        steering.wheel = steering.gameObject.AddComponent<GUITexture>();
        // Screen pixels from the bottom-left, where the wheel is drawn on 800x480.
        steering.wheel.pixelInset = new Rect(20, 20, 200, 200);

        Make("Spinner", null).AddComponent<RotatingScript>();
    }

    private static void Results()
    {
        Application.LoadLevel(LevelSceneNumber);
        LevelManager();
        Make("HouseAds", null).AddComponent<HouseAd>();
        Make("GoogleGamesManager", null).AddComponent<GoogleScript>();
        GameObject mainManager = Make("MainManager", null);
        // The MainManager script is wired to the SuperSonicBehaviour added beside it on the same
        // object.
        mainManager.AddComponent<MainManager>().TheSuperSonicBehaviour = mainManager.AddComponent<SuperSonicBehaviour>();

        LevelComplete levelComplete = Make("LevelComplete", null).AddComponent<LevelComplete>();
        // The field names must match LevelComplete's own fields exactly, since Wire looks them up
        // by name.
        Wire(levelComplete, "GameCompleteScreen", Hidden("GameCompleteScreen", null));
        Wire(levelComplete, "LevelFinishScreen", Hidden("LevelFinishScreen", null));
        Wire(levelComplete, "LevelFailedScreen", Hidden("LevelFailedScreen", null));
        Wire(levelComplete, "PauseScreen", Hidden("PauseScreen", null));
        GameObject question = Popup("QuestionPopUp", "AYS_Yes", "AYS_No");
        Wire(levelComplete, "questionPopUp", question);
        Wire(levelComplete, "questionPopupLabel1", Label("QuestionLabel1", question));
        Wire(levelComplete, "questionPopupLabel2", Label("QuestionLabel2", question));
        foreach (string name in new[] { "SC_GameScore", "SC_Star", "SC_Total", "SC_Crash" })
        {
            Label(name, null);
        }
        foreach (string name in new[] { "quit_btn", "select_btn", "customize_btn", "next_btn", "replay_btn", "reset_btn", "more_btn", "Skip_btn" })
        {
            Button(name, null);
        }
        Popup("NGUI_LimitedOffer", "LimitedBG", "LimitedQuit");
    }

    /// <summary>The level manager with 25 levels of two parking spots each, and the level's money label.</summary>
    private static void LevelManager()
    {
        // Level L is stored at index L - 1, which is where GetLevel looks for
        // SaveScore.CurrentLevel.
        BaseParkingLevelManager manager = Make("LevelManager", null).AddComponent<BaseParkingLevelManager>();
        manager.MoneyLabel = Label("LevelMoneyLabel", null);
        manager.Levels = new ParkingLevel[25];
        for (int level = 1; level <= manager.Levels.Length; level++)
        {
            ParkingLevel parkingLevel = Make("Level " + level, manager.gameObject).AddComponent<ParkingLevel>();
            manager.Levels[level - 1] = parkingLevel;
            parkingLevel.ParkingSpots = new GameObject[2];
            for (int spot = 0; spot < 2; spot++)
            {
                GameObject spotObject = Make("Level " + level + " spot " + spot, parkingLevel.gameObject);
                // Spot s of level L sits at (10L, 0, 40s) turned 15L + 90s degrees, so level 3
                // spot 1 is at (30, 0, 40) facing 135; no two spots share a place.
                spotObject.transform.position = new Vector3(10 * level, 0, 40 * spot);
                spotObject.transform.eulerAngles = new Vector3(0, 15 * level + 90 * spot, 0);
                parkingLevel.ParkingSpots[spot] = spotObject;
            }
        }
    }

    private static GameObject Make(string name, GameObject parent)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent == null ? null : parent.transform;
        return gameObject;
    }

    private static GameObject Hidden(string name, GameObject parent)
    {
        GameObject gameObject = Make(name, parent);
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>A hidden popup with its buttons.</summary>
    private static GameObject Popup(string name, params string[] buttonNames)
    {
        GameObject popup = Hidden(name, null);
        foreach (string buttonName in buttonNames)
        {
            Button(buttonName, popup);
        }
        return popup;
    }

    /// <summary>A clickable object, 30 px square, at the next free place of a 35 px grid.</summary>
    private static GameObject Button(string name, GameObject parent)
    {
        // Button n is set at (30 + 35·(n % 20), 30 + 35·(n / 20)), twenty to a row, so n = 23
        // lands at (135, 65). The 30 px collider leaves 5 px between neighbours. The position is
        // set after parenting, so it is the world position whatever the parent.
        GameObject button = Make(name, parent);
        button.AddComponent<BoxCollider>().size = new Vector3(30, 30, 1);
        button.transform.position = new Vector3(30 + 35 * (buttons % 20), 30 + 35 * (buttons / 20), 0);
        buttons++;
        return button;
    }

    private static UILabel Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<UILabel>();
    }

    private static Texture2D[] Textures(string kind, int amount)
    {
        Texture2D[] textures = new Texture2D[amount];
        for (int i = 0; i < amount; i++)
        {
            textures[i] = new Texture2D(128, 128) { name = kind + " " + i };
        }
        return textures;
    }

    /// <summary>Fills an inspector field, a private [SerializeField] one too.</summary>
    private static void Wire(object target, string field, object value)
    {
        // NonPublic is included so private serialized fields can be filled. A name the class lacks
        // makes GetField return null and the call fail.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
