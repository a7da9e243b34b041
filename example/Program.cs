using System;
using UnityEngine;

/// <summary>
/// Starts the game on the Loading scene and reads typed commands, one a line, from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start("playerprefs.json");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Host.Run(line);
            if (output != "") Console.WriteLine(output);
        }
        PlayerPrefs.Save();
    }
}
