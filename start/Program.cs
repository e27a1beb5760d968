// The host's part: the program that stands where Unity's player would: it loads the scene
// (Scene) and runs the frame loop from the typed commands (Commands), one a line, until `quit`, then
// leaves the game as a player does.
using System;
using System.Globalization;

public static class Program {
    public static int Main(string[] args) {
        string prefs = "player.prefs";
        string server = "http://127.0.0.1:5080";
        int seed = Environment.TickCount;
        for (int i = 0; i < args.Length; i++) {
            string value = i + 1 < args.Length ? args[i + 1] : null;
            if (args[i] == "--prefs" && value != null) {
                prefs = args[++i];
            } else if (args[i] == "--server" && value != null) {
                server = args[++i];
            } else if (args[i] == "--seed" && value != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out seed)) {
                i++;
            } else {
                Console.Error.WriteLine("usage: start [--prefs FILE] [--server URL] [--seed N]");
                return 2;
            }
        }
        Scene.Load(prefs, server, seed);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            string output = Commands.Execute(line);
            if (output.Length > 0) {
                Console.WriteLine(output);
            }
            Console.Out.Flush();
        }
        // `quit` or the end of the input: the player leaves the game.
        Commands.Execute("quit");
        return 0;
    }
}
