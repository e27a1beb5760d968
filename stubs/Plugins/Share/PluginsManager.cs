// Stand-in for the native share plugin: ShareWP8 prints "share: <text>" to standard output and
// keeps the text in LastShared.
using System;

public class PluginsManager {
    static PluginsManager instance;

    public static PluginsManager Instance {
        get {
            if (instance == null) {
                instance = new PluginsManager();
            }
            return instance;
        }
    }

    public string LastShared;

    public void ShareWP8(string text) {
        LastShared = text;
        Console.Out.WriteLine("share: " + text);
    }
}
