/*
 * Runs the in-level result and pause UI. SwitchScreens shows the screen that matches the
 * GameManager state and sets the SaveScore pop-up flag to match. While CanClick is false, Update
 * reveals the score breakdown one step every half second on a finished or failed level, and turns
 * clicks on when SC_Count reaches 5. While CanClick is true, Update raycasts from the UICamera on
 * each left press and acts on the name of the object it hits. Those actions buy packs, answer the
 * question pop-up, skip the level, or set SaveScore.NextScene and close the LoadingScreen.
 * theQuestionState links the pop-up opened by Start or Skip_btn to its Yes/No answer.
 */
using Parking;
using UnityEngine;

public class LevelComplete : MonoBehaviour
{
    /// <summary>
    /// Records which question the shared pop-up is asking, so an AYS_Yes or AYS_No click can be
    /// routed to the right action.
    /// </summary>
    public enum questionState
    {
        None,
        SkippingLevelWhileOwningSkip,
        SkippingLevelWhileNotOwningSkip,
        ReveringToGarage
    }

    private GameObject UI_target;
    private GameObject LimitedOffer;
    [SerializeField] private GameObject GameCompleteScreen;
    [SerializeField] private GameObject LevelFinishScreen;
    [SerializeField] private GameObject LevelFailedScreen;
    [SerializeField] private GameObject PauseScreen;
    [SerializeField] private GameObject questionPopUp;
    [SerializeField] private UILabel questionPopupLabel1;
    [SerializeField] private UILabel questionPopupLabel2;
    /// <summary>
    /// Set when the pop-up opens and set back to None after any Yes or No click.
    /// </summary>
    private questionState theQuestionState = questionState.None;
    /// <summary>
    /// Selects between the two halves of Update: true handles clicks, false runs the timed score
    /// reveal.
    /// </summary>
    private bool CanClick;
    /// <summary>
    /// Counts reveal steps 1 to 3; reaching 5 ends the reveal and turns clicks on.
    /// </summary>
    private int SC_Count;
    /// <summary>
    /// Time accumulated toward the next reveal step; it restarts at 0 once it passes 0.5 seconds.
    /// </summary>
    private float SC_Timer;
    /// <summary>
    /// Time accumulated until more_btn is allowed, which happens once it passes 3 seconds.
    /// </summary>
    private float MG_Timer;
    private bool AllowMoreGamesButton;
    /// <summary>
    /// Found lazily by ShowMovie on first use and cached afterwards.
    /// </summary>
    private BaseParkingLevelManager myBaseParkingLevelManager;

    private void Start()
    {
        // Screens are switched first, so the garage pop-up can appear on top of whichever screen
        // is active.
        this.SwitchScreens();
        if (!Singleton<SaveScore>.Instance.ReveredToGarage)
        {
            if (Singleton<SaveScore>.Instance.CurrentLevel >= 4)
            {
                // The flag is set before the unlock check, so the question is considered only
                // once, even when the sirene is already owned.
                Singleton<SaveScore>.Instance.ReveredToGarage = true;
                if (!Singleton<CustomizationManager>.Instance.CheckIfUnlocked(CustomizationManager.TypeOfCustomization.RoofAccesory, 2))
                {
                    questionPopupLabel1.text = "You don't have a sirene for your car yet!";
                    questionPopupLabel2.text = "Do you want to buy one at the garage?";
                    theQuestionState = questionState.ReveringToGarage;
                    UtilityFunctions.ChangeActiveState(questionPopUp, true);
                    // Clicks must be on for Update to receive the Yes/No answer; this also holds
                    // back the score reveal until the question is answered.
                    CanClick = true;
                    Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
                }
            }
        }
    }

    public void SwitchScreens()
    {
        // Each named state activates exactly one of the four screens and marks a pop-up as
        // showing. Any other state hides all four and clears the pop-up flag.
        switch (Singleton<GameManager>.Instance.CurrentGameState)
        {
            case GameManager.GameState.INGAME_GAME_COMPLETE:
                UtilityFunctions.ChangeActiveState(GameCompleteScreen, true);
                UtilityFunctions.ChangeActiveState(LevelFinishScreen, false);
                UtilityFunctions.ChangeActiveState(LevelFailedScreen, false);
                UtilityFunctions.ChangeActiveState(PauseScreen, false);
                Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
                break;
            case GameManager.GameState.INGAME_LEVEL_COMPLETE:
                UtilityFunctions.ChangeActiveState(GameCompleteScreen, false);
                UtilityFunctions.ChangeActiveState(LevelFinishScreen, true);
                UtilityFunctions.ChangeActiveState(LevelFailedScreen, false);
                UtilityFunctions.ChangeActiveState(PauseScreen, false);
                Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
                break;
            case GameManager.GameState.INGAME_LEVEL_FAILED:
                UtilityFunctions.ChangeActiveState(GameCompleteScreen, false);
                UtilityFunctions.ChangeActiveState(LevelFinishScreen, false);
                UtilityFunctions.ChangeActiveState(LevelFailedScreen, true);
                UtilityFunctions.ChangeActiveState(PauseScreen, false);
                Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
                break;
            case GameManager.GameState.INGAME_PAUSE:
                UtilityFunctions.ChangeActiveState(GameCompleteScreen, false);
                UtilityFunctions.ChangeActiveState(LevelFinishScreen, false);
                UtilityFunctions.ChangeActiveState(LevelFailedScreen, false);
                UtilityFunctions.ChangeActiveState(PauseScreen, true);
                Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
                break;
            default:
                UtilityFunctions.ChangeActiveState(GameCompleteScreen, false);
                UtilityFunctions.ChangeActiveState(LevelFinishScreen, false);
                UtilityFunctions.ChangeActiveState(LevelFailedScreen, false);
                UtilityFunctions.ChangeActiveState(PauseScreen, false);
                Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.NoPopUp);
                break;
        }
    }

    private void Update()
    {
        // The more-games button stays inert until more than 3 seconds of frames have passed since
        // this component began updating.
        if (!AllowMoreGamesButton)
        {
            MG_Timer += Time.deltaTime;
            if (MG_Timer > 3)
            {
                MG_Timer = 0;
                AllowMoreGamesButton = true;
            }
        }
        
        if (CanClick)
        {
            // The camera is looked up by name on every frame, and the ray follows the current
            // mouse position.
            Camera cameraRef = GameObject.Find("UICamera").camera;
            RaycastHit hit;
            Ray mouseRay = cameraRef.ScreenPointToRay(Input.mousePosition);

            // Only frames with a left-button press whose ray hits a collider are handled. The hit
            // object's name selects the action, and more than one check below is evaluated for the
            // same hit.
            if (Input.GetMouseButtonDown(0) && Physics.Raycast(mouseRay, out hit))
            {

                Debug.Log(hit.transform.name);
                if (hit.transform.name == "LimitedBG")
                {
                    // The offer background buys pack 8 and then hides the offer; LimitedQuit only
                    // hides it.
                    Singleton<UnibillManager>.Instance.BuyPack(8);
                    LimitedOffer = GameObject.Find("NGUI_LimitedOffer");
                    if (LimitedOffer != null)
                        LimitedOffer.SetActive(false);
                }

                if (hit.transform.name == "LimitedQuit")
                {
                    LimitedOffer = GameObject.Find("NGUI_LimitedOffer");
                    if (LimitedOffer != null)
                        LimitedOffer.SetActive(false);
                }

                // Any Yes click clears FirstTimePlaying, acts according to the current question,
                // and then resets the question to None.
                if (hit.transform.name == "AYS_Yes")
                {
                    Singleton<SaveScore>.Instance.FirstTimePlaying = false;

                    if (theQuestionState == questionState.SkippingLevelWhileOwningSkip)
                    {
                        Singleton<AudioManager>.Instance.PlayClickSound();
                        questionPopUp.SetActive(false);

                        GameObject googlegamesmanager = GameObject.Find("GoogleGamesManager");
                        if (googlegamesmanager != null)
                        {
                            googlegamesmanager.GetComponent<GoogleScript>().CheckAchievements();
                        }

                        // SkipLevel checks the owned skip count again before reloading.
                        SkipLevel();
                    }
                    else if (theQuestionState == questionState.SkippingLevelWhileNotOwningSkip)
                    {
                        // With no skips owned, Yes starts a purchase of pack 7. The pop-up is not
                        // hidden in this branch.
                        Singleton<UnibillManager>.Instance.BuyPack(7);
                    }
                    else if (theQuestionState == questionState.ReveringToGarage)
                    {
                        questionPopUp.SetActive(false);
                        Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.NoPopUp);
                        // Turning clicks off sends Update back to the score reveal branch before
                        // the customize scene loads.
                        CanClick = false;
                        // Tells the customization scene to open on the roof accessory category.
                        Singleton<CustomizationManager>.Instance.nextCustomizationMenu = CustomizationManager.TypeOfCustomization.RoofAccesory;
                        Singleton<SaveScore>.Instance.NextScene = Constants.CUSTOMIZE_MENU_SCENE_NUMBER;
                        LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                    }
                    
                    theQuestionState = questionState.None;
                }
                else if (hit.transform.name == "AYS_No")
                {
                    Singleton<AudioManager>.Instance.PlayClickSound();
                    questionPopUp.SetActive(false);

                    // Only the garage question clears the pop-up flag and turns clicks off; after
                    // a skip question the result screen stays clickable.
                    if (theQuestionState == questionState.ReveringToGarage)
                    {
                        Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.NoPopUp);
                        CanClick = false;
                    }

                    theQuestionState = questionState.None;
                }

                if (hit.transform.name == "quit_btn")
                {
                    Singleton<SaveScore>.Instance.FirstTimePlaying = false;

                    Singleton<AudioManager>.Instance.PlayClickSound();
                    // ResetText clears the score labels and turns clicks off before the menu scene
                    // loads.
                    ResetText();
                    Singleton<SaveScore>.Instance.NextScene = Constants.MENU_SCREEN_SCENE_NUMBER;
                    LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                }

                // Skipping is offered only after a failed level.
                if (Singleton<SaveScore>.Instance.level_failed)
                {
                    if (hit.transform.name == "Skip_btn")
                    {
                        Singleton<AudioManager>.Instance.PlayClickSound();

                        questionPopUp.SetActive(true);
                        // The question text depends on how many skips are owned. Answering Yes
                        // then either skips the level or buys more.
                        if (Singleton<SaveScore>.Instance.Bought_SkipLevel >= 1)
                        {
                            questionPopupLabel2.text = "Are you sure you want to skip the level?";
                            // The first line gives the remaining count, e.g. 3 gives "You can skip 3
                            // more times."
                            if (Singleton<SaveScore>.Instance.Bought_SkipLevel == 1)
                            {
                                questionPopupLabel1.text = "You can skip " + Singleton<SaveScore>.Instance.Bought_SkipLevel + " more time.";
                            }
                            else
                            {
                                questionPopupLabel1.text = "You can skip " + Singleton<SaveScore>.Instance.Bought_SkipLevel + " more times.";
                            }
                            theQuestionState = questionState.SkippingLevelWhileOwningSkip;
                        }
                        else
                        {
                            questionPopupLabel1.text = "You cannot skip the level";
                            questionPopupLabel2.text = "Would you like to buy 5?";
                            theQuestionState = questionState.SkippingLevelWhileNotOwningSkip;
                        }
                    }
                }

                // Result-screen buttons work only while a result flag is set. Otherwise only
                // reset_btn is handled, for example from the pause screen.
                if (Singleton<SaveScore>.Instance.level_comp || Singleton<SaveScore>.Instance.level_failed)
                {
                    if (hit.transform.name == "more_btn")
                    {
                        if (AllowMoreGamesButton)
                        {
                            Singleton<AudioManager>.Instance.PlayClickSound();
                            Singleton<SaveScore>.Instance.more_games_fun();
                        }
                    }
                    if (hit.transform.name == "select_btn")
                    {
                        Singleton<SaveScore>.Instance.FirstTimePlaying = false;

                        Singleton<AudioManager>.Instance.PlayClickSound();
                        Singleton<SaveScore>.Instance.level_failed = false;
                        // Both result flags are cleared before leaving, so the next level starts
                        // without a stale result.
                        Singleton<SaveScore>.Instance.level_comp = false;

                        Singleton<SaveScore>.Instance.NextScene = Constants.LEVEL_SELECTION_SCENE_NUMBER;
                        LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                    }
                    if (hit.transform.name == "customize_btn")
                    {
                        Singleton<SaveScore>.Instance.FirstTimePlaying = false;

                        Singleton<AudioManager>.Instance.PlayClickSound();
                        Singleton<SaveScore>.Instance.level_failed = false;
                        Singleton<SaveScore>.Instance.level_comp = false;

                        Singleton<SaveScore>.Instance.NextScene = Constants.CUSTOMIZE_MENU_SCENE_NUMBER;
                        LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                    }
                    if (hit.transform.name == "next_btn")
                    {
                        // Next is ignored at level 25 and above.
                        if (Singleton<SaveScore>.Instance.CurrentLevel < 25)
                        {
                            Singleton<AudioManager>.Instance.PlayClickSound();

                            Singleton<SaveScore>.Instance.FirstTimePlaying = false;

                            if (Singleton<SaveScore>.Instance.level_comp)
                            {
                                // CurrentLevel advances only after a win, so Next after a failure
                                // reloads the same level. Example: failing level 7 keeps
                                // CurrentLevel at 7.
                                Singleton<SaveScore>.Instance.CurrentLevel++;
                            }
                            Singleton<SaveScore>.Instance.level_failed = false;
                            Singleton<SaveScore>.Instance.level_comp = false;
                            // The current scene is reloaded, now with the updated CurrentLevel.
                            Singleton<SaveScore>.Instance.NextScene = Singleton<SaveScore>.Instance.CurrentScene;
                            LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                        }
                    }
                    if (hit.transform.name == "replay_btn")
                    {
                        Singleton<AudioManager>.Instance.PlayClickSound();
                        Singleton<SaveScore>.Instance.NextScene = Singleton<SaveScore>.Instance.CurrentScene;
                        LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                    }
                }
                else if (hit.transform.name == "reset_btn")
                {
                    Singleton<AudioManager>.Instance.PlayClickSound();
                    Singleton<SaveScore>.Instance.NextScene = Singleton<SaveScore>.Instance.CurrentScene;
                    LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
                }
            }

        }
        else
        {
            // The reveal runs only while a result screen is active and a result flag is set. It
            // advances one step each time SC_Timer passes 0.5 seconds.
            if (LevelFailedScreen.activeSelf || LevelFinishScreen.activeSelf || GameCompleteScreen.activeSelf)
            {
                if (Singleton<SaveScore>.Instance.level_comp || Singleton<SaveScore>.Instance.level_failed)
                {
                    SC_Timer += Time.deltaTime;

                    if (SC_Timer > 0.5f)
                    {
                        SC_Timer = 0;
                        SC_Count++;

                        // Step 1 shows the base score. After a win, the star bonus is divided back
                        // out and rounded up: a score of 1300 with 3 stars gives 1300 / 1.3 =
                        // 1000. After a failure the score is shown as is.
                        if (SC_Count == 1)
                        {
                            Singleton<AudioManager>.Instance.PlayPopSound();

                            GameObject label = GameObject.Find("SC_GameScore");
                            if (Singleton<SaveScore>.Instance.level_comp)
                            {
                                label.GetComponent<UILabel>().text = Mathf.CeilToInt((float)(Singleton<SaveScore>.Instance.current_score / (1 + 0.1 * Singleton<SaveScore>.Instance.StarsCollected))).ToString();
                            }
                            else
                            {
                                label.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.current_score.ToString();
                            }
                        }
                        else if (SC_Count == 2)
                        {
                            // Step 2 shows the star tally after a win, or the failure reason after
                            // a loss.
                            Singleton<AudioManager>.Instance.PlayPopSound();
                            if (Singleton<SaveScore>.Instance.level_comp)
                            {
                                GameObject label = GameObject.Find("SC_Star");
                                if (Singleton<SaveScore>.Instance.StarsCollected > 0)
                                {
                                    if (label != null)
                                        label.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.StarsCollected + "/" + Singleton<SaveScore>.Instance.TotalStars + " +" + Singleton<SaveScore>.Instance.StarsCollected * 10 + "%";
                                }
                                else
                                {
                                    if (label != null)
                                        label.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.StarsCollected + "/" + Singleton<SaveScore>.Instance.TotalStars;
                                }
                            }
                            else if (Singleton<SaveScore>.Instance.level_failed)
                            {
                                GameObject label = GameObject.Find("SC_Crash");

                                // A positive score is reported as a crash; a score of 0 is
                                // reported as running out of time.
                                if (Singleton<SaveScore>.Instance.current_score > 0)
                                {
                                    label.GetComponent<UILabel>().text = "Crashed:\n-90%";
                                }
                                else
                                {
                                    label.GetComponent<UILabel>().text = "No time left:\n-100%";
                                }
                            }

                        }
                        else if (SC_Count == 3)
                        {
                            // Step 3 shows the final total.
                            Singleton<AudioManager>.Instance.PlayPopSound();
                            GameObject label = GameObject.Find("SC_Total");
                            if (Singleton<SaveScore>.Instance.level_comp)
                            {
                                // After a win, current_score is shown as the total, scores are
                                // saved, and achievements are checked.
                                label.GetComponent<UILabel>().text = Singleton<SaveScore>.Instance.current_score.ToString();

                                Singleton<SaveScore>.Instance.SaveScores();
                                GameObject googlegamesmanager = GameObject.Find("GoogleGamesManager");
                                if (googlegamesmanager != null)
                                {
                                    googlegamesmanager.GetComponent<GoogleScript>().CheckAchievements();
                                }
                                // Jumping to 5 ends the reveal in this same tick.
                                SC_Count = 5;
                                if (Singleton<SaveScore>.Instance.FirstTimePlaying)
                                {
                                    Singleton<SaveScore>.Instance.FirstTimePlaying = false;
                                }
                            }
                            else if (Singleton<SaveScore>.Instance.level_failed)
                            {
                                // A failed level reaches SC_Count 5 two steps later, which turns
                                // clicks on.
                                label.GetComponent<UILabel>().text = Mathf.FloorToInt(Singleton<SaveScore>.Instance.current_score * 0.1f).ToString();
                            }
                        }

                        // StarsCollected is cleared once the reveal ends. Clicks then turn on,
                        // which also stops further reveal steps.
                        if (SC_Count == 5)
                        {
                            Singleton<SaveScore>.Instance.StarsCollected = 0;
                            CanClick = true;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Clears the score labels so they can be filled again, and restarts the reveal from step 1
    /// with clicks off. The crash label keeps only its heading, chosen by whether the score is
    /// positive.
    /// </summary>
    public void ResetText()
    {
        GameObject label1 = GameObject.Find("SC_GameScore");
        GameObject label2 = GameObject.Find("SC_Star");
        GameObject label3 = GameObject.Find("SC_Total");
        GameObject label4 = GameObject.Find("SC_Crash");

        if (label1 != null)
            label1.GetComponent<UILabel>().text = string.Empty;
        if (label2 != null)
            label2.GetComponent<UILabel>().text = string.Empty;
        if (label3 != null)
            label3.GetComponent<UILabel>().text = string.Empty;
        if (label4 != null)
        {
            if (Singleton<SaveScore>.Instance.current_score > 0)
            {
                label4.GetComponent<UILabel>().text = "Crashed:\n";
            }
            else
            {
                label4.GetComponent<UILabel>().text = "No time left:\n";
            }
        }
        SC_Timer = 0;
        SC_Count = 0;
        CanClick = false;
    }

    /// <summary>
    /// Skips only when at least one skip is owned. SaveScore.SkippingLevel applies the skip, and
    /// then the current scene is reloaded.
    /// </summary>
    public void SkipLevel()
    {
        if (Singleton<SaveScore>.Instance.Bought_SkipLevel >= 1)
        {
            Singleton<SaveScore>.Instance.SkippingLevel();
            Singleton<SaveScore>.Instance.NextScene = Singleton<SaveScore>.Instance.CurrentScene;
            LoadingScreen.TheLoadingScreen.CloseForLoadingNewScene();
        }
    }
    /// <summary>
    /// Shows the failed screen after a loss. After a win it shows the game-complete screen at level
    /// 25, or the level-finish screen below it, and in both cases starts the house ads.
    /// </summary>
    public void ShowGameOverScreen()
    {
        if (Singleton<SaveScore>.Instance.level_failed)
        {
            LevelFailedScreen.SetActive(true);
            Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
            GameObject houseads = GameObject.Find("HouseAds");
            houseads.GetComponent<HouseAd>().StartAds();
        }
        if (Singleton<SaveScore>.Instance.level_comp)
        {
            Singleton<SaveScore>.Instance.SetPopUp(SaveScore.PopUpState.ShowingPopUp);
            if (Singleton<SaveScore>.Instance.CurrentLevel == 25)
            {
                GameCompleteScreen.SetActive(true);
                GameObject googlegamesmanager = GameObject.Find("GoogleGamesManager");
                if (googlegamesmanager != null)
                {
                    // At the final level, the Google manager is flagged to send the score before
                    // achievements are checked.
                    googlegamesmanager.GetComponent<GoogleScript>().SendScore = true;
                    googlegamesmanager.GetComponent<GoogleScript>().CheckAchievements();
                }
            }
            else
            {
                LevelFinishScreen.SetActive(true);
            }
            GameObject houseads = GameObject.Find("HouseAds");
            houseads.GetComponent<HouseAd>().StartAds();
        }
    }

    /// <summary>
    /// Does nothing unless MainManager holds a rewarded-video behaviour. Otherwise it requests the
    /// video, then finds and caches the level manager if needed, and refreshes the money label.
    /// </summary>
    public void ShowMovie()
    {
        if (Singleton<MainManager>.Instance.TheSuperSonicBehaviour != null)
        {
            Singleton<MainManager>.Instance.TheSuperSonicBehaviour.ShowRewardedVideo();
            if (myBaseParkingLevelManager == null)
            {
                GameObject gameObjectRef = GameObject.Find("LevelManager");
                if (gameObjectRef != null)
                {
                    
                    myBaseParkingLevelManager = gameObjectRef.GetComponent<BaseParkingLevelManager>();
                }
            }
            if (myBaseParkingLevelManager != null)
            {
                myBaseParkingLevelManager.UpdateMoneyLabel();
            }

        }
    }
}
