// The start: Unity's part as a console program. Builds the scene, then reads commands and prints
// after each one line of what the screen shows.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.WriteLine("BelviLio. Save folder: " + Application.persistentDataPath);
        Console.WriteLine("commands: play, continue, nothanks, drag PX, wait S");
        Scene scene = Scene.Build();
        Console.WriteLine(scene.Screenshot());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string answer = scene.Command(line);
            if (answer != null)
                Console.WriteLine(answer);
            Console.WriteLine(scene.Screenshot());
        }
    }
}
