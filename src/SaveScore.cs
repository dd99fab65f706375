using System.Collections;
using UnityEngine;

/// <summary>
/// The player's progress and the state shared between scenes. What must outlive a run is written to
/// PlayerPrefs by save_on_android and read back in Awake.
/// </summary>
public class SaveScore : Singleton<SaveScore>
{
    public enum PopUpState
    {
        NoPopUp,
        ShowingPopUp
    }

    public int Money;
    public int CurrentLevel = 1;
    public int NextScene;
    public int current_score;
    public int StarsCollected;
    public int TotalStars;
    public bool level_comp;
    public bool level_failed;
    public int Bought_SkipLevel;
    // Once-only flags.
    public bool ReveredToGarage;
    public bool FirstTimePlaying = true;
    public bool FirstSpend;
    public bool AskForRating = true;

    public PopUpState PopUp = PopUpState.NoPopUp;

    /// <summary>The scene being played.</summary>
    public int CurrentScene
    {
        get { return Application.loadedLevel; }
    }

    private void Awake()
    {
        Money = PlayerPrefs.GetInt("Money", Money);
        Bought_SkipLevel = PlayerPrefs.GetInt("Bought_SkipLevel", Bought_SkipLevel);
        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", CurrentLevel);
        ReveredToGarage = PlayerPrefs.GetInt("ReveredToGarage", 0) == 1;
        FirstTimePlaying = PlayerPrefs.GetInt("FirstTimePlaying", 1) == 1;
        FirstSpend = PlayerPrefs.GetInt("FirstSpend", 0) == 1;
        AskForRating = PlayerPrefs.GetInt("AskForRating", 1) == 1;
    }

    public void SetPopUp(PopUpState state)
    {
        PopUp = state;
    }

    public void DecreaseMoney(int amount)
    {
        Money -= amount;
    }

    /// <summary>-1 stops play; any other value resumes it.</summary>
    public void SetPause(int pause)
    {
        Time.timeScale = pause == -1 ? 0 : 1;
    }

    /// <summary>Waits in real time, since scaled time stands still while paused.</summary>
    public IEnumerator UnPauseAfterDuration(float seconds)
    {
        float resumeAt = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < resumeAt)
        {
            yield return null;
        }
        SetPause(1);
    }

    /// <summary>Keeps the best score of the current level.</summary>
    public void SaveScores()
    {
        string key = "BestScore" + CurrentLevel;
        if (current_score > PlayerPrefs.GetInt(key, 0))
        {
            PlayerPrefs.SetInt(key, current_score);
        }
        save_on_android();
    }

    /// <summary>Spends one skip and moves on to the next level.</summary>
    public void SkippingLevel()
    {
        Bought_SkipLevel--;
        CurrentLevel++;
        save_on_android();
    }

    public void more_games_fun()
    {
        Application.OpenURL("market://details?id=com.example.moregames");
    }

    public void save_on_android()
    {
        PlayerPrefs.SetInt("Money", Money);
        PlayerPrefs.SetInt("Bought_SkipLevel", Bought_SkipLevel);
        PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
        PlayerPrefs.SetInt("ReveredToGarage", ReveredToGarage ? 1 : 0);
        PlayerPrefs.SetInt("FirstTimePlaying", FirstTimePlaying ? 1 : 0);
        PlayerPrefs.SetInt("FirstSpend", FirstSpend ? 1 : 0);
        PlayerPrefs.SetInt("AskForRating", AskForRating ? 1 : 0);
        Singleton<CustomizationManager>.Instance.SaveBoughtItems();
        PlayerPrefs.Save();
    }
}
