// A plain stand-in for the Unity engine's input: the host's part presses a key or a mouse
// button for one frame with PressKey and PressMouseButton, and moves the mouse by setting
// mousePosition.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        B,
        F,
        N,
        O,
        S,
        Y,
        Z,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9,
        Tab,
        Delete,
        F2,
        F3,
        F4,
        F5,
        F8,
        LeftAlt,
        RightAlt
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<int> mouseButtons = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool anyKeyDown => keys.Count > 0 || mouseButtons.Count > 0;

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseButtons.Contains(button);
        }

        public static bool GetMouseButton(int button)
        {
            return mouseButtons.Contains(button);
        }

        /// <summary>
        /// The key is down, and held, during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>
        /// The button is down, and held, during the next frame.
        /// </summary>
        public static void PressMouseButton(int button)
        {
            mouseButtons.Add(button);
        }

        internal static void EndFrame()
        {
            keys.Clear();
            mouseButtons.Clear();
        }
    }
}
