using System;
using UnityEngine;

/// <summary>
/// The start: builds the scenes, loads the menu and carries out the commands read from standard input
/// until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Commands.Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("Could not carry out \"" + line + "\": " + e.Message);
            }
        }
    }
}
