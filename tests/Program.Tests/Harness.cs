// Starts the server stand-in and the program (through its own start) as child processes, each with a data folder of
// its own, drives the program with the commands a person types and hands back what both print.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>
/// Owns one test run: a fresh temporary folder, the server process and every client started from
/// it, all torn down together by Dispose.
/// </summary>
public sealed class Session : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
    public int HttpPort;
    readonly Process server;
    readonly StringBuilder serverOut = new StringBuilder();
    readonly List<Client> clients = new List<Client>();

    public Session(params string[] serverArgs)
    {
        Directory.CreateDirectory(Dir);
        // Every listener gets port 0; the HTTP port actually in use is read back from the server's
        // log once it is ready.
        var args = new List<string> { "--data", Path.Combine(Dir, "server"), "--http-port", "0", "--b-port", "0", "--z-port", "0", "--w-port", "0" };
        args.AddRange(serverArgs);
        server = Start("GameServer.dll", args, null, serverOut);
        var deadline = DateTime.Now.AddSeconds(60);
        // Polls the captured output every 50 ms for the ready line; it fails with the log attached
        // after 60 s or as soon as the server has exited.
        while (!ServerLog.Contains("ready data"))
        {
            if (DateTime.Now > deadline || server.HasExited) throw new Exception("server did not start:\n" + ServerLog);
            Thread.Sleep(50);
        }
        HttpPort = int.Parse(Regex.Match(ServerLog, @"ready http [\d.]+:(\d+)").Groups[1].Value);
    }

    /// <summary>
    /// Takes the same lock the output handler appends under, so a read never overlaps a
    /// half-written line.
    /// </summary>
    public string ServerLog { get { lock (serverOut) return serverOut.ToString(); } }
    public string Accounts { get { return File.ReadAllText(Path.Combine(Dir, "server", "accounts.json")); } }

    /// <summary>Starts the program with these commands (one a line) and a data folder named after the player.</summary>
    public Client Start(string player, string commands, params string[] env)
    {
        string data = Path.Combine(Dir, player);
        Directory.CreateDirectory(data);
        string file = Path.Combine(data, "commands.txt");
        File.WriteAllText(file, commands.Replace("\r", ""));
        var e = new Dictionary<string, string> { { "PROGRAM_CONFIG_URL", "http://127.0.0.1:" + HttpPort } };
        // Extra variables come as name, value pairs and may replace the config URL; an odd
        // trailing name is ignored, so ("A","1","B") sets only A.
        for (int i = 0; i + 1 < env.Length; i += 2) e[env[i]] = env[i + 1];
        var c = new Client { Data = data };
        c.Process = Start("Program.dll", new List<string> { "--data", data, "--commands", file }, e, c.Out);
        lock (clients) clients.Add(c);
        return c;
    }

    /// <summary>Runs the program to its end (the commands should end with quit) and returns what it printed.</summary>
    public string Run(string player, string commands, int seconds = 90, params string[] env)
    {
        Client c = Start(player, commands, env);
        return c.WaitForExit(seconds);
    }

    /// <summary>
    /// Runs the dll from the test's output folder through dotnet; stdout and stderr go line by line
    /// into one shared builder, each line ending in '\n'.
    /// </summary>
    static Process Start(string dll, List<string> args, Dictionary<string, string> env, StringBuilder output)
    {
        var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true, UseShellExecute = false };
        psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, dll));
        foreach (string a in args) psi.ArgumentList.Add(a);
        if (env != null) foreach (var kv in env) psi.Environment[kv.Key] = kv.Value;
        var p = new Process { StartInfo = psi };
        // A null line marks the end of a stream and adds nothing.
        DataReceivedEventHandler h = (s, ev) => { if (ev.Data != null) lock (output) output.Append(ev.Data).Append('\n'); };
        p.OutputDataReceived += h;
        p.ErrorDataReceived += h;
        p.Start();
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
        return p;
    }

    public void Dispose()
    {
        // Clients are killed before the server, and then the folder is deleted; failures in each
        // step are swallowed.
        lock (clients) foreach (Client c in clients) c.Kill();
        try { server.Kill(true); } catch { }
        try { Directory.Delete(Dir, true); } catch { }
    }
}

public sealed class Client
{
    public Process Process;
    public string Data;
    public readonly StringBuilder Out = new StringBuilder();
    public string Text { get { lock (Out) return Out.ToString(); } }
    /// <summary>
    /// Empty when the program has not written the file.
    /// </summary>
    public string PlayerPrefs { get { string f = Path.Combine(Data, "PlayerPrefs.txt"); return File.Exists(f) ? File.ReadAllText(f) : ""; } }

    public string WaitForExit(int seconds)
    {
        // On timeout the program is killed and its output so far goes into the exception.
        if (!Process.WaitForExit(seconds * 1000)) { Kill(); throw new TimeoutException("program did not end:\n" + Text); }
        // The timed wait can return before the redirected output handlers finish; this untimed
        // wait lets them drain so Text is complete.
        Process.WaitForExit();
        return Text;
    }

    public void Kill() { try { if (!Process.HasExited) Process.Kill(true); } catch { } }
}
