using UnityEngine;

/// <summary>
/// The scene's loading screen; it closes the scene by loading SaveScore.NextScene.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen TheLoadingScreen;

    private void Awake()
    {
        TheLoadingScreen = this;
    }

    public void CloseForLoadingNewScene()
    {
        Application.LoadLevel(Singleton<SaveScore>.Instance.NextScene);
    }
}
