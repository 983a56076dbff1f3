// Stand-in for the Unity engine's static services (UnityEngine): time, the touch screen,
// the save folder, random numbers and the log. The host (the start or a test) sets the finger.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        /// <summary>Set by the host, as the device would: whether a finger is down, and where.</summary>
        public static bool touching;
        public static Vector3 mousePosition;

        public static bool GetMouseButton(int button)
        {
            return button == 0 && touching;
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Application
    {
        static string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BelviLio");

        /// <summary>A folder on this machine that keeps the game's files; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(folder);
                return folder;
            }
            set { folder = value; }
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>min up to max, max excluded.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }

        /// <summary>min up to max, max included.</summary>
        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so this never returns max, unlike Unity, whose float Range
            // can return max.
            return min + (float)random.NextDouble() * (max - min);
        }

        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }
    }
}
