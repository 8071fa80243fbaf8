/*
 * The start of the game: opens scene "Menu" and plays the commands read from standard input, one
 * a line, printing what the game logs and what the player sees. The game talks to the statistics
 * server at GAME_SERVER, which is this machine's stand-in on port 5080 unless set otherwise.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
        {
            Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:5080");
        }
        // A long log line, such as a whole recording, is cut short on screen.
        Engine.Logged += line => Console.WriteLine(line.Length > 300 ? line.Substring(0, 300) + "... (" + (line.Length - 300) + " more characters)" : line);
        Scenes.StartGame();
        var commands = new Commands(Console.Out);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) commands.Execute(line);
        Console.WriteLine(Engine.QuitRequested ? "the game quit" : "end of input");
    }
}
