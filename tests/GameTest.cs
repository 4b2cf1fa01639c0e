using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

// Each test starts the host afresh with its own saved values, as `dotnet run --project example` does.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each test gets a new file name, so saved values such as the golden count or fA1 never carry
    /// over between tests. Dispose deletes the file.
    /// </summary>
    readonly string prefsPath = Path.Combine(Path.GetTempPath(), "program-prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ClosedPort()); // the leaderboard never leaves this machine
        Host.Setup();
        UnityEngine.Random.InitState(6); // the same meadow each run
    }

    // A local port where nothing listens.
    protected static int ClosedPort()
    {
        // Port 0 lets the system pick a free port. Stopping the listener frees it again, so
        // connections there are refused unless something else takes it in the meantime.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        if (File.Exists(prefsPath)) File.Delete(prefsPath);
    }

    // Typed commands, one a line, as the host reads them.
    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
    }

    // Level 1 with a saved name, the local player waiting in the menu.
    protected static mainPlayer EnterMeadow(string name = "Tester")
    {
        PlayerPrefs.SetString("myName", name);
        Engine.LoadLevelNow("1");
        Engine.Run(0.5f);
        return mainPlayer.MyPlayer;
    }

    // Level 1 with a round started.
    protected static mainPlayer StartRound()
    {
        mainPlayer me = EnterMeadow();
        Do("click menu Play", "wait 1");
        return me;
    }

    protected static string TextOf(string objectName) { return GameObject.Find(objectName).GetComponent<Text>().text; }

    protected static bool Playing(string sound) { return GameObject.Find(sound).GetComponent<AudioSource>().isPlaying; }

    /// <summary>
    /// These are log lines starting with ERROR. Every test ends by asserting there are none.
    /// </summary>
    protected static string[] Errors() { return Debug.logs.Where(l => l.StartsWith("ERROR")).ToArray(); }
}
