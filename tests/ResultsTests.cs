/*
 * Drives the results scene of a driving game through the Play helper and checks which result
 * screen, popup and labels appear. Each test starts a fresh scene with Play.Run, passing words
 * that set fields ("Type.Field=value"), advance time ("wait:N"), click objects by name, show an
 * object ("show:Name") or call a method ("LevelComplete.Method"). Follow-up clicks go through
 * Play.Then in the same scene. Assertions read labels, the save flags on SaveScore.Instance,
 * PlayerPrefs and the scene-load record on Application.
 */
using UnityEngine;
using Xunit;

public class ResultsTests
{
    /// <summary>
    /// The four result screens; the state theory expects exactly one of them shown, or none.
    /// </summary>
    private static readonly string[] Screens = { "GameCompleteScreen", "LevelFinishScreen", "LevelFailedScreen", "PauseScreen" };

    /// <summary>
    /// Sets up a completed level with stars out of 3, then waits 2 so the score tally has finished
    /// before the test reads labels or clicks.
    /// </summary>
    private static string Completed(int score, int stars)
    {
        return Play.Run("results", "SaveScore.level_comp=true", "SaveScore.current_score=" + score, "SaveScore.StarsCollected=" + stars,
            "SaveScore.TotalStars=3", "GameManager.CurrentGameState=INGAME_LEVEL_COMPLETE", "wait:2");
    }

    /// <summary>
    /// A failed level needs wait:3 rather than 2 before its tally is done; any extra words then run
    /// in the same scene.
    /// </summary>
    private static void Failed(int score, params string[] more)
    {
        Play.Run("results", "SaveScore.level_failed=true", "SaveScore.current_score=" + score, "GameManager.CurrentGameState=INGAME_LEVEL_FAILED", "wait:3");
        Play.Then(more);
    }

    /// <summary>
    /// INGAME_PLAYING maps to no screen, so every screen must be hidden and the popup flag must be
    /// NoPopUp.
    /// </summary>
    [Theory]
    [InlineData("INGAME_GAME_COMPLETE", "GameCompleteScreen")]
    [InlineData("INGAME_LEVEL_COMPLETE", "LevelFinishScreen")]
    [InlineData("INGAME_LEVEL_FAILED", "LevelFailedScreen")]
    [InlineData("INGAME_PAUSE", "PauseScreen")]
    [InlineData("INGAME_PLAYING", null)]
    public void TheGameStatePicksTheScreenAndThePopupFlag(string state, string screen)
    {
        Play.Run("results", "GameManager.CurrentGameState=" + state);
        foreach (string name in Screens)
        {
            Assert.Equal(name == screen, Play.Shown(name));
        }
        Assert.Equal(screen == null ? SaveScore.PopUpState.NoPopUp : SaveScore.PopUpState.ShowingPopUp, SaveScore.Instance.PopUp);
    }

    [Fact]
    public void FromLevel4TheGaragePromptAsksOnceAndYesOpensTheRoofMenu()
    {
        // At level 4 with no roof accessory bought, the sirene prompt opens, and ReveredToGarage
        // is set as soon as it opens, so it is asked only once.
        Play.Run("results", "SaveScore.CurrentLevel=4");
        Assert.True(Play.Shown("QuestionPopUp"));
        Assert.Equal("You don't have a sirene for your car yet!", Play.Text("QuestionLabel1"));
        Assert.True(SaveScore.Instance.ReveredToGarage);

        Play.Then("AYS_Yes");
        Assert.False(Play.Shown("QuestionPopUp"));
        Assert.Equal(CustomizationManager.TypeOfCustomization.RoofAccesory, CustomizationManager.Instance.nextCustomizationMenu);
        Assert.Equal(Constants.CUSTOMIZE_MENU_SCENE_NUMBER, Application.loadedLevel);
    }

    [Theory]
    [InlineData("SaveScore.CurrentLevel=3")]
    [InlineData("SaveScore.ReveredToGarage=true")]
    public void TheGaragePromptIsNotAskedBeforeLevel4OrASecondTime(string setting)
    {
        // Level 6 alone would ask. The later word overrides it: level 3 is below 4, and
        // ReveredToGarage=true marks the prompt as already asked.
        Play.Run("results", "SaveScore.CurrentLevel=6", setting);
        Assert.False(Play.Shown("QuestionPopUp"));
    }

    [Fact]
    public void TheGaragePromptIsNotAskedWhenTheSireneIsOwned()
    {
        // With an accessory owned the prompt stays closed, but the flag is still set.
        Play.Run("results", "SaveScore.CurrentLevel=4", "CustomizationManager.Bought_Roof_Accesory=true,false,true");
        Assert.False(Play.Shown("QuestionPopUp"));
        Assert.True(SaveScore.Instance.ReveredToGarage);
    }

    [Fact]
    public void NoClosesTheGaragePromptAndTheTallyRuns()
    {
        // No closes the prompt and clears the popup flag. No score was set, so after the wait the
        // tally total is 0.
        Play.Run("results", "SaveScore.CurrentLevel=4", "SaveScore.level_failed=true", "GameManager.CurrentGameState=INGAME_LEVEL_FAILED", "AYS_No");
        Assert.False(Play.Shown("QuestionPopUp"));
        Assert.Equal(SaveScore.PopUpState.NoPopUp, SaveScore.Instance.PopUp);
        Play.Then("wait:2");
        Assert.Equal("0", Play.Text("SC_Total"));
    }

    [Fact]
    public void CompletedTallyShowsBaseScoreStarsAndTotalThenSavesAndAllowsClicks()
    {
        // A 3/3 star bonus of +30% on a base of 100 gives 130, so a current_score of 130 shows 100
        // as the game score. The base also appears quoted in the printed output.
        string printed = Completed(130, 3);
        Assert.Contains("\"100\"", printed);
        Assert.Equal("100", Play.Text("SC_GameScore"));
        Assert.Equal("3/3 +30%", Play.Text("SC_Star"));
        Assert.Equal("130", Play.Text("SC_Total"));
        // The total is saved under the level's key (the level defaults to 1), achievements are
        // checked once, and StarsCollected is reset afterwards.
        Assert.Equal(130, PlayerPrefs.GetInt("BestScore1"));
        Assert.Equal(1, Play.Get<GoogleScript>("GoogleGamesManager").AchievementChecks);
        Assert.Equal(0, SaveScore.Instance.StarsCollected);
        // Buttons only respond once the tally has run.
        Play.Then("select_btn");
        Assert.Equal(Constants.LEVEL_SELECTION_SCENE_NUMBER, Application.loadedLevel);
    }

    [Fact]
    public void CompletedTallyWithoutStarsShowsNoBonus()
    {
        // With no stars there is no bonus, so the whole score is the base and the star label has
        // no percentage.
        Completed(75, 0);
        Assert.Equal("75", Play.Text("SC_GameScore"));
        Assert.Equal("0/3", Play.Text("SC_Star"));
    }

    [Fact]
    public void FailedTallyShowsTheCrashAndATenthThenAllowsClicks()
    {
        // A crash keeps a tenth of the score: 57 becomes 5.7, which is shown as 5. A failure saves
        // no best score.
        Failed(57, "Skip_btn");
        Assert.Equal("57", Play.Text("SC_GameScore"));
        Assert.Equal("Crashed:\n-90%", Play.Text("SC_Crash"));
        Assert.Equal("5", Play.Text("SC_Total"));
        Assert.True(Play.Shown("QuestionPopUp"));
        Assert.Equal(0, PlayerPrefs.GetInt("BestScore1"));
    }

    [Fact]
    public void FailedWithNoScoreRanOutOfTime()
    {
        // A score of 0 counts as running out of time, which costs the full 100%.
        Failed(0);
        Assert.Equal("No time left:\n-100%", Play.Text("SC_Crash"));
    }

    [Fact]
    public void ResultButtonsLoadTheirScenes()
    {
        // Application.loadedLevels starts with one entry after Run, so a second entry shows that a
        // button loaded a scene. Each block restarts the scene with Completed.
        Completed(10, 0);
        Play.Then("quit_btn");
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, Application.loadedLevel);
        Assert.Equal(string.Empty, Play.Text("SC_Total"));

        Completed(10, 0);
        Play.Then("customize_btn");
        Assert.Equal(Constants.CUSTOMIZE_MENU_SCENE_NUMBER, Application.loadedLevel);
        // Customize also clears the completion flag.
        Assert.False(SaveScore.Instance.level_comp);

        Completed(10, 0);
        Play.Then("replay_btn");
        Assert.Equal(new[] { Scenes.LevelSceneNumber, Scenes.LevelSceneNumber }, Application.loadedLevels);

        Completed(10, 0);
        Play.Then("next_btn");
        // After a completion, next advances the level from 1 to 2 before loading.
        Assert.Equal(2, SaveScore.Instance.CurrentLevel);
        Assert.Equal(Scenes.LevelSceneNumber, Application.loadedLevels[1]);
    }

    [Fact]
    public void NextAfterAFailureReplaysTheLevelAndDoesNothingAtLevel25()
    {
        // After a failure, next reloads the same level and clears level_failed.
        Failed(10, "next_btn");
        Assert.Equal(1, SaveScore.Instance.CurrentLevel);
        Assert.Equal(2, Application.loadedLevels.Count);
        Assert.False(SaveScore.Instance.level_failed);

        // At level 25 next loads nothing and leaves level_comp set.
        Play.Run("results", "SaveScore.CurrentLevel=25", "SaveScore.ReveredToGarage=true", "SaveScore.level_comp=true",
            "GameManager.CurrentGameState=INGAME_GAME_COMPLETE", "wait:2", "next_btn");
        Assert.Single(Application.loadedLevels);
        Assert.True(SaveScore.Instance.level_comp);
    }

    [Fact]
    public void ResetWorksOnlyOffTheResultsAndMoreGamesOnlyAfter3Seconds()
    {
        // Reset works while paused, as the second load entry shows.
        Play.Run("results", "SaveScore.CurrentLevel=4", "GameManager.CurrentGameState=INGAME_PAUSE", "reset_btn");
        Assert.Equal(2, Application.loadedLevels.Count);

        Completed(10, 0);
        // Completed has waited 2; more_btn stays ignored until one more wait brings the total to
        // 3.
        Play.Then("more_btn");
        Assert.Null(Application.openedURL);
        Play.Then("wait:1", "more_btn");
        Assert.Equal("market://details?id=com.example.moregames", Application.openedURL);
    }

    [Theory]
    [InlineData(3, "You can skip 3 more times.")]
    [InlineData(1, "You can skip 1 more time.")]
    public void SkippingWithSkipsOwnedSpendsOneAndLoadsTheNextLevel(int skips, string question)
    {
        // The label is singular for 1 skip. Yes spends one skip, moves from level 5 to 6, checks
        // achievements, saves the new count to PlayerPrefs and loads the level.
        Play.Run("results", "SaveScore.CurrentLevel=5", "SaveScore.ReveredToGarage=true", "SaveScore.Bought_SkipLevel=" + skips,
            "SaveScore.level_failed=true", "GameManager.CurrentGameState=INGAME_LEVEL_FAILED", "wait:3", "Skip_btn");
        Assert.Equal(question, Play.Text("QuestionLabel1"));
        Play.Then("AYS_Yes");
        Assert.Equal(skips - 1, SaveScore.Instance.Bought_SkipLevel);
        Assert.Equal(6, SaveScore.Instance.CurrentLevel);
        Assert.Equal(1, Play.Get<GoogleScript>("GoogleGamesManager").AchievementChecks);
        Assert.Equal(Scenes.LevelSceneNumber, Application.loadedLevels[1]);
        Assert.Equal(skips - 1, PlayerPrefs.GetInt("Bought_SkipLevel"));
    }

    [Fact]
    public void SkippingWithoutAGamesManagerStillLoadsTheNextLevel()
    {
        // The skip count is set after the failure tally. The games manager is deactivated before
        // Yes, and the level still advances.
        Failed(10, "SaveScore.Bought_SkipLevel=2", "Skip_btn");
        Player.FindAny("GoogleGamesManager").SetActive(false);
        Play.Then("AYS_Yes");
        Assert.Equal(2, SaveScore.Instance.CurrentLevel);
        Assert.Equal(Scenes.LevelSceneNumber, Application.loadedLevels[1]);
    }

    [Fact]
    public void SkippingWithoutSkipsOffersFiveAndBillingGrantsNothing()
    {
        // Without skips the prompt offers to buy 5. The second Yes requests pack 7; billing grants
        // nothing here, so the count stays 0 and no scene loads.
        Failed(10, "Skip_btn");
        Assert.Equal("You cannot skip the level", Play.Text("QuestionLabel1"));
        Assert.Equal("Would you like to buy 5?", Play.Text("QuestionLabel2"));
        Play.Then("AYS_Yes", "AYS_Yes");
        Assert.Equal(new[] { 7 }, UnibillManager.Instance.PacksAsked);
        Assert.Equal(0, SaveScore.Instance.Bought_SkipLevel);
        Assert.Single(Application.loadedLevels);
    }

    [Fact]
    public void SkipIsIgnoredAfterACompletion()
    {
        // Skip only responds after a failure.
        Completed(10, 0);
        Play.Then("Skip_btn");
        Assert.False(Play.Shown("QuestionPopUp"));
    }

    [Fact]
    public void LimitedOfferAsksForPack8OrJustCloses()
    {
        // LimitedQuit closes the offer without a purchase request; LimitedBG requests pack 8 and
        // also closes it.
        Completed(10, 0);
        Play.Then("show:NGUI_LimitedOffer", "LimitedQuit");
        Assert.False(Play.Shown("NGUI_LimitedOffer"));
        Assert.Empty(UnibillManager.Instance.PacksAsked);
        Play.Then("show:NGUI_LimitedOffer", "LimitedBG");
        Assert.False(Play.Shown("NGUI_LimitedOffer"));
        Assert.Equal(new[] { 8 }, UnibillManager.Instance.PacksAsked);
    }

    [Fact]
    public void GameOverShowsTheFailedScreenWithAds()
    {
        // The game-over call picks the failed screen from level_failed, sets the popup flag and
        // starts the ads once.
        Play.Run("results", "SaveScore.level_failed=true", "LevelComplete.ShowGameOverScreen");
        Assert.True(Play.Shown("LevelFailedScreen"));
        Assert.Equal(SaveScore.PopUpState.ShowingPopUp, SaveScore.Instance.PopUp);
        Assert.Equal(1, Play.Get<HouseAd>("HouseAds").AdsStarted);
    }

    [Theory]
    [InlineData(24, "LevelFinishScreen", false)]
    [InlineData(25, "GameCompleteScreen", true)]
    public void GameOverAfterACompletionShowsTheFinishOrAtLevel25TheGameCompleteScreen(int level, string screen, bool scoreSent)
    {
        // A completion at level 24 shows the finish screen and sends no score; at level 25 it
        // shows the game-complete screen and sends the score.
        Play.Run("results", "SaveScore.CurrentLevel=" + level, "SaveScore.ReveredToGarage=true", "SaveScore.level_comp=true", "LevelComplete.ShowGameOverScreen");
        Assert.True(Play.Shown(screen));
        Assert.False(Play.Shown("LevelFailedScreen"));
        Assert.Equal(scoreSent, Play.Get<GoogleScript>("GoogleGamesManager").SendScore);
        Assert.Equal(1, Play.Get<HouseAd>("HouseAds").AdsStarted);
    }

    [Fact]
    public void ShowMovieAsksForARewardedVideoAndShowsTheMoney()
    {
        // The money label shows SaveScore.Money after the rewarded video is requested.
        Play.Run("results", "SaveScore.Money=750", "LevelComplete.ShowMovie");
        Assert.Equal(1, Play.Get<SuperSonicBehaviour>("MainManager").RewardedVideosShown);
        Assert.Equal("750", Play.Text("LevelMoneyLabel"));
    }
}
