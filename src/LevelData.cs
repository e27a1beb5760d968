// One mission level's task targets, as read from the levels data; 0 means the level has no such task.
public class LevelData {
    public int meters;
    public int coins;
    public int battaryCharger;
    public int obstacles;
    public int taps;
}
