// The player's record on the leaderboard server (a Hashtable of fields: name, score, country ...)
// and the requests that sign it up, log it in and update it. Records live under
// {ServerUrl}/users/{ObjectId}; every request goes through Send, which also sets
// TestNetworckConnetion.isConnected.
using System;
using System.Collections;
using UnityHTTP;

public class ParseUser {
    // The leaderboard server's base address; the start sets it.
    public static string ServerUrl = "http://127.0.0.1:5080";

    public static ParseUser CurrentUser { get; set; }

    private Hashtable record;

    public ParseUser() {
        record = new Hashtable();
    }

    // A record from a reply (the value under its key); the key is its "objectId" field if it has
    // one, else the saved ObjectId.
    public ParseUser(Hashtable record) {
        this.record = record != null ? record : new Hashtable();
        ObjectId = this.record["objectId"] as string;
        if (string.IsNullOrEmpty(ObjectId) && SaveManager.Instance != null) {
            ObjectId = SaveManager.Instance.ObjectId;
        }
    }

    // The record's key on the server (the sign-up reply's "name"); not a field of the record.
    public string ObjectId { get; set; }

    public string Username {
        get { return record["username"] as string; }
        set { record["username"] = value; }
    }

    public object this[string key] {
        get { return record[key]; }
        set { record[key] = value; }
    }

    internal Hashtable Record {
        get { return record; }
    }

    // POST {ServerUrl}/users.json with the record; the reply is {"name": KEY}.
    public void SignUpAsync(Action<Request> callback) {
        Send("POST", ServerUrl + "/users.json", JSON.JsonEncode(record), callback);
    }

    // GET the record whose key is objectId; the reply is {KEY: record}, or {} when there is none.
    public static void LogInAsync(string objectId, Action<Request> callback) {
        Send("GET", ServerUrl + "/users.json?orderBy=" + Quoted("$key") + "&equalTo=" + Quoted(objectId), null, callback);
    }

    // PATCH {ServerUrl}/users/{ObjectId}.json with the record (the server merges it); nothing
    // without an ObjectId.
    public void UpdateData(Action<Request> callback = null) {
        if (string.IsNullOrEmpty(ObjectId)) {
            return;
        }
        Send("PATCH", ServerUrl + "/users/" + Uri.EscapeDataString(ObjectId) + ".json", JSON.JsonEncode(record), callback);
    }

    // A query value: in double quotes, URL-encoded.
    internal static string Quoted(string value) {
        return Uri.EscapeDataString("\"" + value + "\"");
    }

    internal static void Send(string method, string url, string body, Action<Request> callback) {
        new Request(method, url, body).Send((request) => {
            TestNetworckConnetion.isConnected = request.response != null;
            if (callback != null) {
                callback(request);
            }
        });
    }
}
