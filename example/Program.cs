// The start: builds the scene, runs its first frame, then reads a player's commands from standard
// input, one a line, and after each prints what the screen shows.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scene scene = new Scene();
        Engine.Frame();
        Console.WriteLine(scene.Describe());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            scene.Command(line);
            Console.WriteLine(scene.Describe());
        }
        // The end of a run saves, as Unity does on quit.
        PlayerPrefs.Save();
    }
}
