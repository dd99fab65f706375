/*
 * Drives the garage scene through scripted steps and checks the CustomizationManager selections,
 * the money in SaveScore and PlayerPrefs, which panels are shown and which scene gets loaded.
 * Play.Run opens the named scene and replays its step strings in order. Play.Then adds steps to
 * the same run, so a test can assert between them. Steps such as Type.Field=value seed state
 * before buttons are pressed, and the tests read the results back through the shared
 * CustomizationManager and SaveScore instances.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
    private static CustomizationManager Manager
    {
        get { return CustomizationManager.Instance; }
    }

    /// <summary>
    /// The tests expect this to be false while a selected car or part is not bought, and true once
    /// it is bought or reverted.
    /// </summary>
    private static bool CarCorrect
    {
        get { return Play.Get<CustomizeMenu>("CustomizeMenu").CarCorrect; }
    }

    [Fact]
    public void GarageOpensOnTheRequestedMenuWithTheCarThePlateAndTheMoney()
    {
        // The seeded menu request opens the garage on PaintMenu instead of SelectMenu, and the
        // manager's nextCustomizationMenu is expected back at None.
        Play.Run("garage", "SaveScore.Money=1234", "CustomizationManager.LicensePlateText=AB-12", "CustomizationManager.nextCustomizationMenu=Paint");
        Assert.Equal("AB-12", Play.Get<UIInput>("LicensePlateInput").value);
        Assert.True(Play.Shown("PaintMenu"));
        Assert.False(Play.Shown("SelectMenu"));
        Assert.Equal(CustomizationManager.TypeOfCustomization.None, Manager.nextCustomizationMenu);
        GameObject car = GameObject.Find("Ambulance");
        Assert.Equal(new Vector3(0, 0, 0), car.transform.position);
        Assert.True(CarCorrect);
        Assert.Equal("1234", Play.Text("MoneyLabel"));
        Assert.NotNull(Play.Get<CustomizeMenu>("CustomizeMenu").EditSoundSource);
    }

    /// <summary>
    /// Each select button hides SelectMenu and shows its panel and DoneButton; roof, decals and
    /// SelectedBody_1 all share PaintMenu.
    /// </summary>
    [Theory]
    [InlineData("SelectCarMenu", "CarMenu")]
    [InlineData("SelectRoofMenu", "PaintMenu")]
    [InlineData("SelectDecalsMenu", "PaintMenu")]
    [InlineData("SelectLicensePlateMenu", "LicensePlateMenu")]
    [InlineData("SelectGlassMenu", "GlassMenu")]
    [InlineData("SelectNeonB", "NeonMenu")]
    [InlineData("SelectWheelColorB", "WheelMenu")]
    [InlineData("SelectedBody_1", "PaintMenu")]
    public void SelectButtonsOpenTheirPanels(string button, string panel)
    {
        Play.Run("garage", button);
        Assert.True(Play.Shown(panel));
        Assert.False(Play.Shown("SelectMenu"));
        Assert.True(Play.Shown("DoneButton"));
    }

    [Fact]
    public void WithACarNotOwnedOnlyTheCarAndRoofMenusOpen()
    {
        // Car 1 is not bought, so the paint, wheel and plate buttons leave SelectMenu shown, while
        // the roof button still opens PaintMenu.
        Play.Run("garage", "CustomizationManager.SelectedCar=1", "SelectPaintMenu", "SelectWheelMenu", "SelectLicensePlateMenu");
        Assert.False(CarCorrect);
        Assert.True(Play.Shown("SelectMenu"));
        Play.Then("SelectRoofMenu");
        Assert.True(Play.Shown("PaintMenu"));
    }

    [Fact]
    public void DoneRevertsWhatIsNotOwnedAndReturnsToTheSelectMenu()
    {
        // Icon_2 picks paint 1 because icons count from 1 at the window's start; Done then puts
        // back paint 0, since paint 1 is not owned.
        Play.Run("garage", "SelectPaintMenu", "Icon_2");
        Assert.Equal(1, Manager.SelectedPaint);
        Play.Then("DoneButton");
        Assert.Equal(0, Manager.SelectedPaint);
        Assert.True(CarCorrect);
        Assert.True(Play.Shown("SelectMenu"));
    }

    [Fact]
    public void BackLeavesASubmenuThenTheGarage()
    {
        // A single loaded level means the first Back only closed the glass submenu; the second
        // Back leaves for the menu screen.
        Play.Run("garage", "SelectGlassMenu", "BackButton");
        Assert.True(Play.Shown("SelectMenu"));
        Assert.Single(Application.loadedLevels);
        Play.Then("BackButton");
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, Application.loadedLevel);
    }

    [Fact]
    public void EscapeClosesTheRatingPopupAsNeverThenTheNoMoneyPopupBeforeLeaving()
    {
        // Escape closes the top popup first: the rating popup, counted as Never so AskForRating
        // turns false, then the no-money popup. No new scene loads before the second Escape.
        Play.Run("garage", "show:RGO", "show:NMM", "Escape");
        Assert.False(Play.Shown("RGO"));
        Assert.True(Play.Shown("NMM"));
        Assert.False(SaveScore.Instance.AskForRating);
        Play.Then("Escape");
        Assert.False(Play.Shown("NMM"));
        Assert.Single(Application.loadedLevels);
    }

    [Fact]
    public void EscapeWithAPartNotOwnedRevertsItInsteadOfLeaving()
    {
        // Neon 2 is not owned, so Escape reverts it to 0 and stays in the garage on SelectMenu.
        Play.Run("garage", "CustomizationManager.SelectedNeon=2", "Escape");
        Assert.Equal(0, Manager.SelectedNeon);
        Assert.True(Play.Shown("SelectMenu"));
        Assert.Single(Application.loadedLevels);
    }

    [Fact]
    public void CameraEasesToTheMenusPoseAndStopsWithinTolerance()
    {
        // After 0.1 s the rig is not yet within 10 degrees of the select pose. After 3 more
        // seconds it is within 10 but not within 1, so the easing stops inside a tolerance rather
        // than reaching the exact angles.
        Play.Run("garage", "wait:0.1");
        Transform rig = GameObject.Find("CustomCam").transform;
        Assert.False(UtilityFunctions.RoughlyEqualRotations(rig.localEulerAngles, new Vector3(61, 219, 25), 10, true));
        Play.Then("wait:3");
        Vector3 stopped = rig.localEulerAngles;
        Assert.True(UtilityFunctions.RoughlyEqualRotations(stopped, new Vector3(61, 219, 25), 10, true));
        Assert.False(UtilityFunctions.RoughlyEqualRotations(stopped, new Vector3(61, 219, 25), 1, true));
        Play.Then("SelectLicensePlateMenu", "wait:3");
        Assert.True(UtilityFunctions.RoughlyEqualRotations(rig.localEulerAngles, new Vector3(7, 68, -33), 5, true));
        Assert.Equal(-5, GameObject.Find("Main Camera").transform.localPosition.z, 0);
    }

    [Fact]
    public void ArrowsStepThroughCarsApplyingEachAndShowingThePrice()
    {
        // One step right selects car 1, which replaces the Ambulance with the Police Car. It costs
        // 800, so the unlock button shows and CarCorrect turns false.
        Play.Run("garage", "SelectCarMenu", "Icon_Right");
        Assert.Equal(1, Manager.SelectedCar);
        Assert.NotNull(GameObject.Find("Police Car"));
        Assert.Null(GameObject.Find("Ambulance"));
        Assert.True(Play.Shown("Icon_Unlock"));
        Assert.Equal("800", Play.Text("CostLabel"));
        Assert.False(CarCorrect);
        Play.Then("Icon_Left");
        Assert.Equal(0, Manager.SelectedCar);
        Assert.False(Play.Shown("Icon_Unlock"));
    }

    [Fact]
    public void ArrowsClampAtBothEndsOfTheCarsAndOfTheIconWindow()
    {
        // Left at car 0 stays at 0. Three steps right stop at 2.
        Play.Run("garage", "SelectCarMenu", "Icon_Left");
        Assert.Equal(0, Manager.SelectedCar);
        Play.Then("Icon_Right", "Icon_Right", "Icon_Right");
        Assert.Equal(2, Manager.SelectedCar);

        // Four steps right stop the paint icon window at offset 2, shown by the first icon's
        // texture. Icon_4 then picks 2 + 4 - 1 = 5, and three steps left bring the window back to
        // offset 0.
        Play.Run("garage", "SelectPaintMenu", "Icon_Right", "Icon_Right", "Icon_Right", "Icon_Right");
        Assert.Equal("paint 2", Play.Get<UITexture>("Icon").mainTexture.name);
        Play.Then("Icon_4");
        Assert.Equal(5, Manager.SelectedPaint);
        Play.Then("Icon_Left", "Icon_Left", "Icon_Left");
        Assert.Equal("paint 0", Play.Get<UITexture>("Icon").mainTexture.name);
    }

    [Fact]
    public void IconRowsShowTexturesLocksAndApplyTheTappedItem()
    {
        // Icon_3 picks glass 2 at a price of 150. Icon_2 shows glass 1 with its lock, and Icon_1
        // is unlocked.
        Play.Run("garage", "SelectGlassMenu", "Icon_3");
        Assert.Equal("glass 1", Player.FindAny("Icon_2").transform.Find("Icon").GetComponent<UITexture>().mainTexture.name);
        Assert.False(Player.FindAny("Icon_1").transform.Find("Locked").gameObject.activeSelf);
        Assert.True(Player.FindAny("Icon_2").transform.Find("Locked").gameObject.activeSelf);
        Assert.Equal(2, Manager.SelectedGlass);
        Assert.Equal("150", Play.Text("CostLabel"));
    }

    [Fact]
    public void BuyingACarTakesTheMoneySavesAndReportsIt()
    {
        // Worked: 1000 minus the car's 800 leaves 200, both in SaveScore and in PlayerPrefs. The
        // purchase sends exactly one analytics hit.
        Play.Run("garage", "SaveScore.Money=1000", "SelectCarMenu", "Icon_Right", "Icon_Unlock");
        Assert.True(Manager.Bought_Cars[1]);
        Assert.Equal(200, SaveScore.Instance.Money);
        Assert.Equal(200, PlayerPrefs.GetInt("Money"));
        Assert.Equal("200", Play.Text("MoneyLabel"));
        Assert.False(Play.Shown("Icon_Unlock"));
        Assert.True(CarCorrect);
        Assert.Equal("Boughtcar Police Car  -1", Assert.Single(Analytics.gua.Hits));

        // What was bought outlives the run: the managers read it back when they start.
        Object.Destroy(Manager.gameObject);
        Object.Destroy(SaveScore.Instance.gameObject);
        Assert.True(Manager.Bought_Cars[1]);
        Assert.Equal(200, SaveScore.Instance.Money);
    }

    [Fact]
    public void TooLittleMoneyOpensTheNoMoneyPopupWhichClosesOrGoesToTheShop()
    {
        // 799 is one short of the 800 price, so the no-money popup opens and nothing is taken.
        // Money_No only closes it; Money_Yes goes to the shop, and car 0 is put back first.
        Play.Run("garage", "SaveScore.Money=799", "SelectCarMenu", "Icon_Right", "Icon_Unlock");
        Assert.True(Play.Shown("NMM"));
        Assert.False(Manager.Bought_Cars[1]);
        Assert.Equal(799, SaveScore.Instance.Money);
        Play.Then("Money_No");
        Assert.False(Play.Shown("NMM"));

        Play.Then("Icon_Unlock", "Money_Yes");
        Assert.Equal(0, Manager.SelectedCar);
        Assert.Equal(Constants.SHOP_SCENE_NUMBER, Application.loadedLevel);
    }

    [Fact]
    public void AnUnlockedPlateTakesTypedTextWhichIsKept()
    {
        // Typing before the plate is unlocked leaves the text empty. Unlocking takes 300 of the
        // 1000, and the text typed after it is saved under LicensePlateText.
        Play.Run("garage", "SaveScore.Money=1000", "SelectLicensePlateMenu", "type:NO");
        Assert.Equal(string.Empty, Manager.LicensePlateText);
        Play.Then("LicensePlateUnlock", "type:AB-123", "Escape");
        Assert.True(Manager.CustomLicensePlate);
        Assert.Equal(700, SaveScore.Instance.Money);
        Assert.True(Play.Shown("PlateUnlock"));
        Assert.Equal("AB-123", PlayerPrefs.GetString("LicensePlateText"));
    }

    [Fact]
    public void LeavingForTheShopRevertsWhatIsNotOwnedBeforeSaving()
    {
        // Paints 1 and 2 are tapped but never bought, so leaving for the shop saves paint 0. In
        // the second run paint 1 is bought, so 1 is saved.
        Play.Run("garage", "SaveScore.Money=1000", "SelectPaintMenu", "Icon_2", "Icon_3", "Shop_btn");
        Assert.Equal(0, Manager.SelectedPaint);
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedPaint", -1));
        Assert.Equal(Constants.SHOP_SCENE_NUMBER, Application.loadedLevel);

        Play.Run("garage", "SaveScore.Money=1000", "SelectPaintMenu", "Icon_2", "Icon_Unlock", "Shop_btn");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedPaint"));
    }

    [Fact]
    public void PlayAndEscapeOnTheSelectMenuSaveTheCarAndLeave()
    {
        // Car 1 is not bought, so Play saves car 0. In the second run index 3 of Bought_Wheels is
        // true, so wheel set 3 is kept and saved.
        Play.Run("garage", "CustomizationManager.SelectedCar=1", "SelectPlay");
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedCar", -1));
        Assert.Equal(Constants.LEVEL_SELECTION_SCENE_NUMBER, Application.loadedLevel);

        Play.Run("garage", "CustomizationManager.SelectedWheels=3", "CustomizationManager.Bought_Wheels=true,false,false,true,false,false", "Escape");
        Assert.Equal(3, PlayerPrefs.GetInt("SelectedWheels"));
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, Application.loadedLevel);
    }

    [Fact]
    public void OffersAskForPack8OrClose()
    {
        // The quit buttons close an offer without a request; its background asks for pack 8, once
        // per offer. The limited offer also stores 0 under saletime.
        Play.Run("garage", "show:SpecialOffer", "OfferQuit", "show:SpecialOffer", "OfferBG");
        Assert.False(Play.Shown("SpecialOffer"));
        Assert.Equal(new[] { 8 }, UnibillManager.Instance.PacksAsked);

        Play.Run("garage", "show:LimitedOffer", "LimitedQuit", "show:LimitedOffer", "LimitedBG");
        Assert.False(Play.Shown("LimitedOffer"));
        Assert.Equal(new[] { 8 }, UnibillManager.Instance.PacksAsked);
        Assert.Equal(0, PlayerPrefs.GetInt("saletime", -1));
    }

    [Theory]
    [InlineData("true", "Rate_Yes", false)]
    [InlineData("true", "Rate_Never", false)]
    [InlineData("true", "Rate_Later", true)]
    public void RatingButtonsCloseThePopupAndSetWhetherToAskAgain(string asking, string button, bool askAgain)
    {
        // Only Rate_Later keeps AskForRating true, and only Rate_Yes opens a store page.
        Play.Run("garage", "SaveScore.AskForRating=" + asking, "show:RGO", button);
        Assert.False(Play.Shown("RGO"));
        Assert.Equal(askAgain, SaveScore.Instance.AskForRating);
        Assert.Equal(button == "Rate_Yes" ? "market://details?id=com.example.ambulanceparking3d2" : null, Application.openedURL);
    }

    [Fact]
    public void MoreGamesOpensTheStorePage()
    {
        Play.Run("garage", "more_btn");
        Assert.Equal("market://details?id=com.example.moregames", Application.openedURL);
    }
}
