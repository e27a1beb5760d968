// The ranking window's tabs: the global top, the player's country and Facebook friends.
public enum TabState {
    GLOBAL,
    LOCAL,
    FRIENDS
}
