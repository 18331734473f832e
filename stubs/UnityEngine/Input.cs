// Stand-in for Unity's UnityEngine.Input and UnityEngine.KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keyboard keys, with Unity's values.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    }

    /// <summary>
    /// Mouse and keyboard state. The host sets it between frames; a button's press or release
    /// reads as Down or Up for the one frame that follows it.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly bool[] buttons = new bool[3];
        private static readonly bool[] buttonsDown = new bool[3];
        private static readonly bool[] buttonsUp = new bool[3];

        /// <summary>
        /// Mouse position in screen pixels, origin bottom left.
        /// </summary>
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        /// <summary>
        /// Whether the button (0 left, 1 right, 2 middle) is held.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return buttons[button];
        }

        /// <summary>
        /// Whether the button was pressed for this frame.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown[button];
        }

        /// <summary>
        /// Whether the button was released for this frame.
        /// </summary>
        public static bool GetMouseButtonUp(int button)
        {
            return buttonsUp[button];
        }

        /// <summary>
        /// Sets the mouse position in screen pixels, origin bottom left.
        /// </summary>
        public static void SetMousePosition(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0f);
        }

        /// <summary>
        /// Presses or releases a mouse button (0 left, 1 right, 2 middle).
        /// </summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (buttons[button] == down)
            {
                return;
            }
            buttons[button] = down;
            if (down)
            {
                buttonsDown[button] = true;
            }
            else
            {
                buttonsUp[button] = true;
            }
        }

        /// <summary>
        /// Presses or releases a key.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttonsDown[i] = false;
                buttonsUp[i] = false;
            }
        }

        internal static void Reset()
        {
            EndFrame();
            keys.Clear();
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = false;
            }
            mousePosition = Vector3.zero;
        }
    }
}
