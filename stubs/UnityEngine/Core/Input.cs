// Stand-in for UnityEngine.Input, Touch and TouchPhase: the input state the start program (or a test) sets
// through the Set* methods, read by the game as Unity's Input. A key, button or mouse button pressed with a
// setter reads as "down" (GetKeyDown, GetMouseButtonDown) during the next frame only. The axes and buttons are
// those of Unity's default Input Manager, read from the keys (raw, without smoothing); "Crouch" is the game's own.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> keysDown = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<int, int> mouseDown = new Dictionary<int, int>();
        private static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical":
                    return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
            }
            return 0f;
        }

        public static bool GetButton(string buttonName)
        {
            switch (buttonName)
            {
                case "Jump":
                    return GetKey(KeyCode.Space);
                case "Crouch":
                    return GetKey(KeyCode.C) || GetKey(KeyCode.LeftControl);
            }
            return false;
        }

        private static float Axis(KeyCode key, KeyCode altKey)
        {
            return GetKey(key) || GetKey(altKey) ? 1f : 0f;
        }

        public static bool GetKey(KeyCode key)
        {
            return keysDown.ContainsKey(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.TryGetValue(key, out int frame) && frame == Time.frameCount;
        }

        public static bool GetMouseButton(int button)
        {
            return mouseDown.ContainsKey(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseDown.TryGetValue(button, out int frame) && frame == Time.frameCount;
        }

        public static int touchCount
        {
            get { return touchList.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static Touch[] touches
        {
            get { return (Touch[])touchList.Clone(); }
        }

        /// <summary>Presses (held from now, "down" during the next frame) or releases a key.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            Press(keysDown, key, down);
        }

        /// <summary>Moves the mouse, and presses or releases the button (a negative button only moves).</summary>
        public static void SetMouse(Vector3 position, int button, bool down)
        {
            mousePosition = position;
            if (button >= 0)
            {
                Press(mouseDown, button, down);
            }
        }

        public static void SetTouches(Touch[] touches)
        {
            touchList = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        private static void Press<T>(Dictionary<T, int> held, T key, bool down)
        {
            if (!down)
            {
                held.Remove(key);
            }
            else if (!held.ContainsKey(key))
            {
                held[key] = Time.frameCount + 1;
            }
        }

        internal static void Reset()
        {
            keysDown.Clear();
            mouseDown.Clear();
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
