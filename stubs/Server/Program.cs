// Stand-in for the game's servers: the command line entry (--port N, default 5080; --data DIR, default data/ beside the binary).
using System;
using System.IO;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = 5080;
        string dataDir = Path.Combine(AppContext.BaseDirectory, "data");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port")
                port = int.Parse(args[++i]);
            else if (args[i] == "--data")
                dataDir = args[++i];
        }
        var server = StandInServer.Start(port, dataDir);
        var done = new ManualResetEventSlim();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
        // Runs until killed (SIGTERM / Ctrl+C); stdin is not read, so it can run in the background of a script.
        done.Wait();
        server.Stop();
        return 0;
    }
}
