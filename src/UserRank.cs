// One player's entry in the leaderboard: the record's key, its fields and its place (1 is the best).
using UnityEngine;

public class UserRank {
    public string userId;
    public bool isMe;
    public string Name;
    public int Rank;
    public int Score;
    public string Country;
    // The address of a Facebook picture; empty, as records here carry none.
    public string Picture;
    // The Facebook id; 0, as no record is linked with Facebook here.
    public long FacebookId;
    // The downloaded picture, null when there is none.
    public Sprite Image;
}
