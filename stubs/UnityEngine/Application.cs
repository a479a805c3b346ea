// A plain stand-in for the Unity engine's application, screen, quality, cursor and console
// settings: only the members that Viewport2 calls.
using System;

namespace UnityEngine
{
    public static class Application
    {
        private static bool quitRequested;

        public static int targetFrameRate { get; set; } = -1;

        public static event Action quitting;

        public static void Quit()
        {
            quitRequested = true;
        }

        /// <summary>
        /// Raises quitting when Quit() was called during the frame, and tells whether it was.
        /// </summary>
        internal static bool EndFrame()
        {
            if (!quitRequested)
            {
                return false;
            }
            quitRequested = false;
            quitting?.Invoke();
            return true;
        }

        internal static void Reset()
        {
            quitRequested = false;
            quitting = null;
        }
    }

    public enum FullScreenMode
    {
        Windowed
    }

    public static class Screen
    {
        public static FullScreenMode fullScreenMode { get; set; }

        public static int width => 1280;

        public static int height => 720;
    }

    public static class QualitySettings
    {
        private static int level;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }

    public enum CursorMode
    {
        Auto
    }

    /// <summary>
    /// The renderer draws no cursor here, so the cursor's image is not kept.
    /// </summary>
    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
