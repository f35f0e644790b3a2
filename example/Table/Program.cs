using System;
using UnityEngine;

/// <summary>
/// The start: builds the table's scene, starts its scripts, then plays the host from standard
/// input until the input ends or the game quits. Settings and scores are saved in prefs.txt.
/// </summary>
public static class Program
{
    public static void Main()
    {
        TableScene.Build("prefs.txt");
        EngineHost.Load();
        Console.Write("The table is ready: the start bar is shown.\n" + TableHost.Usage);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Console.Write(TableHost.Run(line));
        if (Application.quitRequested) Console.WriteLine("The game has quit.");
    }
}
