// The host: what the Unity editor and player did for the game. It holds the prefabs and scenes (built in code),
// runs the frames and takes the player's input as typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Host
{
    // A fresh game: empty engine and network, the scripts' static state as at start, all prefabs and levels registered.
    public static void Setup()
    {
        Engine.Reset();
        PhotonNetwork.Reset();
        CrossPlatformInputManager.Reset();
        Build.Clear();
        mainPlayer.MyPlayer = null;
        player.MyPlayer = null;
        menu.fMute = true;
        Prefabs.Register();
        Levels.Register();
    }

    // wait SECONDS | press BUTTON | release BUTTON | axis NAME VALUE | type OBJECT TEXT | click OBJECT METHOD [ARGS]
    // | show | quit. Buttons the scripts read: z (fire), space (jump), joy (the stick is held); axes Horizontal, Vertical.
    public static void Execute(string commandLine)
    {
        string line = (commandLine ?? "").Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        string[] parts = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
        string rest = parts.Length > 2 ? parts[2] : "";
        try
        {
            switch (parts[0].ToLowerInvariant())
            {
                case "wait": Engine.Run(Number(parts[1])); break;
                case "press": CrossPlatformInputManager.SetButtonDown(parts[1]); break;
                case "release": CrossPlatformInputManager.SetButtonUp(parts[1]); break;
                case "axis": CrossPlatformInputManager.SetAxis(parts[1], Number(rest)); break;
                case "type": Type(parts[1], rest); break;
                case "click": Click(parts[1], rest); break;
                case "show": Show(); break;
                case "quit": Application.Quit(); break;
                default: Say("unknown command '" + parts[0] + "'"); break;
            }
        }
        catch (IndexOutOfRangeException) { Say("missing argument in '" + line + "'"); }
        catch (FormatException) { Say("not a number in '" + line + "'"); }
    }

    static void Say(string text) { Console.WriteLine("host: " + text); }

    static float Number(string s) { return float.Parse(s.Trim(), CultureInfo.InvariantCulture); }

    // A typed input field: the Text the scripts read.
    static void Type(string objectName, string text)
    {
        Text field = GameObject.Find(objectName)?.GetComponent<Text>();
        if (field == null) Say("no Text named '" + objectName + "'");
        else field.text = text;
    }

    // A UI button: the public method of a script on that object, with optional arguments (numbers or words).
    static void Click(string objectName, string call)
    {
        GameObject go = GameObject.Find(objectName);
        string[] words = call.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (go == null) { Say("no object named '" + objectName + "'"); return; }
        if (words.Length == 0) throw new IndexOutOfRangeException();
        object[] args = words.Skip(1).Select(Arg).ToArray();
        foreach (Type t in typeof(mainPlayer).Assembly.GetTypes())
        {
            if (!typeof(MonoBehaviour).IsAssignableFrom(t)) continue;
            if (t.GetMethods(BindingFlags.Public | BindingFlags.Instance).All(m => m.Name != words[0])) continue;
            Component target = go.GetComponent(t);
            if (target != null) { Engine.Send(target, words[0], args); return; }
        }
        Say("no script on '" + objectName + "' has a public " + words[0] + "()");
    }

    static object Arg(string word)
    {
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        return word;
    }

    // Every UI text of the level (object name and text), then the sounds playing and the minimap's markers.
    static void Show()
    {
        Console.WriteLine("--- t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s");
        var playing = new List<string>();
        var seen = new HashSet<GameObject>();
        foreach (GameObject root in Build.levelRoots.Concat(GameObject.FindGameObjectsWithTag("mainPlayer")))
            Walk(root, seen, playing);
        Console.WriteLine("sounds playing: " + (playing.Count == 0 ? "none" : string.Join(", ", playing)));
        MapCanvasController map = MapCanvasController.Instance;   // the minimap's markers and their sprites
        if (map != null)
            Console.WriteLine("minimap: " + string.Join(", ", map.markers.Select(m => m.name + " " + m.shownSprite?.name + (m.isActive ? "" : " (hidden)"))));
    }

    // Texts under a CanvasGroup with alpha 0 are there but not seen: marked "(hidden)".
    static void Walk(GameObject go, HashSet<GameObject> seen, List<string> playing, float alpha = 1f)
    {
        if (go == null || !go.activeInHierarchy || !seen.Add(go)) return;
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        if (group != null) alpha *= group.alpha;
        Text text = go.GetComponent<Text>();
        if (text != null) Console.WriteLine(go.name + ": " + text.text.Replace("\n", "\\n") + (alpha <= 0f ? "  (hidden)" : ""));
        AudioSource sound = go.GetComponent<AudioSource>();
        if (sound != null && sound.isPlaying) playing.Add(go.name);
        foreach (Transform child in go.transform) Walk(child.gameObject, seen, playing, alpha);
    }
}
