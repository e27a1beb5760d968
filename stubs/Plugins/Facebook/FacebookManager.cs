// Stand-in for the Facebook sign-in manager: never logged in; Login calls its failure callback,
// the friends list is empty, invites do nothing.
using System;
using System.Collections.Generic;

public class FacebookManager {
    static FacebookManager instance;

    public static FacebookManager Instance {
        get {
            if (instance == null) {
                instance = new FacebookManager();
            }
            return instance;
        }
    }

    public bool IsLoggedIn { get { return false; } }

    public bool InLoginProgress { get { return false; } }

    public string UserId { get { return null; } }

    public void Login(Action onOk, Action onFail) {
        if (onFail != null) {
            onFail();
        }
    }

    public void Logout() {
    }

    public void GetAppFriends(Action<List<long>> onOk, Action onFail) {
        if (onOk != null) {
            onOk(new List<long>());
        }
    }

    public void InviteFriends(Action onOk, string message) {
    }
}
