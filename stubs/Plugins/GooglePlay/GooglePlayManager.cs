// Stand-in for the Android native plugin's GooglePlayManager: remembers the achievement ids it was
// asked to unlock (each once, in order).
using System.Collections.Generic;

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
    public List<string> UnlockedAchievements = new List<string>();

    public void UnlockAchievementById(string achievementId) {
        if (!UnlockedAchievements.Contains(achievementId)) {
            UnlockedAchievements.Add(achievementId);
        }
    }
}
