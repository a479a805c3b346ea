using System;
using System.Threading;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Starts the viewport: builds its scene and runs the frame loop until Application.Quit().
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            ViewportScene.Build();
            if (!Console.IsInputRedirected)
            {
                new Thread(ReadKeys) { IsBackground = true }.Start();
            }
            FrameLoop.Run();
        }

        /// <summary>
        /// Keys typed in the console are pressed in the stand-in's Input for one frame, on the
        /// main thread.
        /// </summary>
        private static void ReadKeys()
        {
            while (true)
            {
                ConsoleKey key = Console.ReadKey(true).Key;
                string name = key >= ConsoleKey.D1 && key <= ConsoleKey.D9 ? "Alpha" + (key - ConsoleKey.D0) : key.ToString();
                if (Enum.TryParse(name, out KeyCode code))
                {
                    UnityMainThreadDispatcher.Instance().Enqueue(() => Input.PressKey(code));
                }
            }
        }
    }
}
