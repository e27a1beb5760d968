// The game's prefs access: a plain pass-through to PlayerPrefs (no encoding).
using UnityEngine;

public static class SPlayerPrefs {

    public static int GetInt(string key, int def = 0) {
        return PlayerPrefs.GetInt(key, def);
    }

    public static void SetInt(string key, int value) {
        PlayerPrefs.SetInt(key, value);
    }

    // null for a missing key (SaveManager shows "ME" for a null name).
    public static string GetString(string key) {
        return PlayerPrefs.GetString(key, null);
    }

    public static void SetString(string key, string value) {
        PlayerPrefs.SetString(key, value);
    }

    public static void Save() {
        PlayerPrefs.Save();
    }

    public static void DeleteAll() {
        PlayerPrefs.DeleteAll();
    }
}
