// Test helpers: a fresh start of the game on its own prefs file (and, where a test asks, the server
// stand-in on a free loopback port), driven by the start's own commands.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play {
    public static string PrefsPath;
    public static string ServerUrl = "http://127.0.0.1:1";
    public static StringWriter ServerLog;
    static HttpListener server;

    // A new start on a new prefs file (or the same one again with keepPrefs).
    public static void Start(bool withServer = false, bool keepPrefs = false, int seed = 1) {
        if (!keepPrefs || PrefsPath == null) {
            PrefsPath = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N") + ".prefs");
        }
        if (withServer && server == null) {
            ServerLog = new StringWriter();
            int port = FreePort();
            server = ServerStandIn.Start(port, "CZ", TextWriter.Synchronized(ServerLog));
            ServerUrl = "http://127.0.0.1:" + port;
        } else if (!withServer && server != null) {
            server.Stop();
            server = null;
            ServerUrl = "http://127.0.0.1:1";
        }
        Scene.Load(PrefsPath, ServerUrl, seed);
    }

    // Runs the commands one by one and returns what they printed, a line each.
    public static string Do(params string[] commands) {
        return string.Join("\n", commands.Select(Commands.Execute).Where(s => s.Length > 0));
    }

    public static T Get<T>() where T : Component {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    static int FreePort() {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
