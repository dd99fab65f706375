// Stand-in for Google Play Games (the component on "GoogleGamesManager"): achievement checks and the
// score to send are recorded; nothing reaches a server.
using UnityEngine;

public class GoogleScript : MonoBehaviour
{
    public bool SendScore;
    public int AchievementChecks;

    public void CheckAchievements()
    {
        AchievementChecks++;
    }
}
