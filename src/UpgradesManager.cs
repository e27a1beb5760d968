// The shop's upgrade levels (0..5) for red boots, blue boots, coins and shield, kept in the prefs.
public class UpgradesManager {

    public const int MAX_LEVEL = 5;

    public static readonly UpgradesManager instance = new UpgradesManager();

    // Read through to the prefs, so a deleted save shows level 0 at once.
    public int redBootsCurrent { get { return SPlayerPrefs.GetInt("upgrade_red_boots"); } }
    public int blueBootsCurrent { get { return SPlayerPrefs.GetInt("upgrade_blue_boots"); } }
    public int coinsCurrent { get { return SPlayerPrefs.GetInt("upgrade_coins"); } }
    public int shieldCurrent { get { return SPlayerPrefs.GetInt("upgrade_shield"); } }

    // type: "red_boots", "blue_boots", "coins" or "shield"; one level up, 5 at most.
    public void Upgrade(string type) {
        string key = "upgrade_" + type;
        int level = SPlayerPrefs.GetInt(key);
        if (level < MAX_LEVEL) {
            SPlayerPrefs.SetInt(key, level + 1);
            SPlayerPrefs.Save();
        }
    }
}
