// Whether the leaderboard server answers: set by every leaderboard request (ParseUser.Send), true
// once an answer arrived, false after a request got none. False until the first request ends.
public static class TestNetworckConnetion {
    public static bool isConnected;
}
