// Starts the player on a scene (LoadScene unless named) and reads its commands from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var player = new Player(Console.Out);
        player.Start(args.Length > 0 ? args[0] : "LoadScene");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            if (!player.Execute(line)) break;
        Engine.Quit();
    }
}
