using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

[CollectionDefinition("in-process", DisableParallelization = true)]
public class InProcessCollection
{
}

// Runs the start program (host) as the player would: a fresh or given data folder, commands on standard input.
public sealed class GameRun
{
    public readonly string DataDir;

    public GameRun(string dataDir = null)
    {
        DataDir = dataDir ?? Directory.CreateTempSubdirectory("game").FullName;
    }

    static string played;

    // A data folder where the first run (Splash to Tutorial) is done, so the next start goes to Menu.
    public static GameRun AfterFirstRun()
    {
        lock (typeof(GameRun))
        {
            if (played == null)
            {
                var first = new GameRun();
                first.Run("--server", "wait 10");
                played = first.DataDir;
            }
        }
        var game = new GameRun();
        CopyTree(played, game.DataDir);
        return game;
    }

    public static void CopyTree(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
    }

    static bool inProcess;

    // Tests that run the game's code in this process share its statics (PlayerPrefs, the engine): they are in
    // the "in-process" collection, one at a time, on one data folder after the first run.
    public static void InProcess()
    {
        if (inProcess)
            return;
        inProcess = true;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", AfterFirstRun().DataDir);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + ClosedPort());
    }

    // serverUrl: "--server" starts the server stand-in in the host; null points requests at a closed local port.
    public string Run(string serverUrl, params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        if (serverUrl == "--server")
            info.ArgumentList.Add("--server");
        else
            info.Environment["GAME_SERVER_URL"] = serverUrl ?? "http://127.0.0.1:" + ClosedPort();
        info.Environment["GAME_DATA_DIR"] = DataDir;
        using var process = Process.Start(info);
        var error = process.StandardError.ReadToEndAsync();
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(120000), "host did not end");
        return output.Result + error.Result;
    }

    // The value printed for a `get` command: the line after "> get <path>".
    public static string Value(string output, string path)
    {
        Match m = Regex.Match(output, "> get " + Regex.Escape(path) + "\r?\n(.*)");
        Assert.True(m.Success, "no value for " + path);
        return m.Groups[1].Value.Trim();
    }

    static int ClosedPort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
