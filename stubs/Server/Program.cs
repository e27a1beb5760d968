// Stand-in for the game's servers (leaderboard store, country look-up, analytics intake): the
// program; options --port N (default 5080) and --country XX (default CZ); serves until killed.
using System;
using System.Threading;

static class Program {
    static int Main(string[] args) {
        int port = 5080;
        string country = "CZ";
        for (int i = 0; i < args.Length; i++) {
            if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port)) {
                i++;
            } else if (args[i] == "--country" && i + 1 < args.Length) {
                country = args[++i];
            } else {
                Console.Error.WriteLine("usage: Server [--port N] [--country XX]");
                return 2;
            }
        }
        ServerStandIn.Start(port, country, Console.Out);
        Console.Out.WriteLine("listening on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
