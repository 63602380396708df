/*
 * Each of the three methods only writes a warning to the Unity log; ApplyAchievement includes the
 * achievement id in its warning.
 */
using UnityEngine;

public class LeaderboardManager : MonoBehaviour
{


    public void ShowLeaderboardUI()
    {
        Debug.LogWarning("Leaderboard > show leaderboard not implemented");
    }

    public void ShowAchievementUI()
    {
        Debug.LogWarning("Leaderboard > show achievements not implemented");
    }

    public void ApplyAchievement(string achievementId)
    {
        Debug.LogWarning("Leaderboard > apply achievement " + achievementId);
    }
}
