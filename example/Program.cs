// The game's player: the splash level first, then the typed commands (see Host.Execute) until quit or end of input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Setup();
        Engine.LoadLevelNow("0");
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
            Host.Execute(line);
        }
    }
}
