/// <summary>
/// Keeps the state of the game; the result screens (LevelComplete) show the screen that matches it.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public enum GameState
    {
        INGAME_PLAYING,
        INGAME_GAME_COMPLETE,
        INGAME_LEVEL_COMPLETE,
        INGAME_LEVEL_FAILED,
        INGAME_PAUSE
    }

    public GameState CurrentGameState = GameState.INGAME_PLAYING;
}
