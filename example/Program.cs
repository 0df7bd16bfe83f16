using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the game from input lines on standard input, printing the screen after each line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        GameScene game = new GameScene();
        Console.WriteLine(game.Screen());
        string line;
        while (!game.Ended && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!game.Play(line))
            {
                Console.WriteLine("Can't read: " + line);
            }
            Console.WriteLine(game.Ended ? "Loading scene: " + SceneManager.requestedScene : game.Screen());
        }
    }
}
