// Stand-in for Unity's Input and KeyCode (UnityEngine): keys held or released and fingers put on the screen by the host, buttons and axes read through Unity's default key mapping, a key's press seen for one frame, the mouse axes following the first finger.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260,
        Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Menu = 319,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];

        public static Vector3 acceleration { get; set; }

        // Host side: hold or release a key. The edge shows for the next frame only.
        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                if (s_Held.Add(key)) s_Down.Add(key);
            }
            else
            {
                s_Held.Remove(key);
            }
        }

        // Host side: the fingers on the screen for the next frame, each moved by its delta since the last.
        public static void SetTouches(TouchPhase phase, Vector2[] positions)
        {
            Touch[] touches = new Touch[positions.Length];
            for (int i = 0; i < positions.Length; i++)
                touches[i] = new Touch { phase = phase, position = positions[i], deltaPosition = i < s_Touches.Length ? positions[i] - s_Touches[i].position : Vector2.zero };
            s_Touches = touches;
        }

        // Called by the frame loop once a frame is over: down edges last one frame; lifted
        // fingers leave and the others rest where they are.
        public static void EndFrame()
        {
            s_Touches = Array.ConvertAll(Array.FindAll(s_Touches, t => t.phase != TouchPhase.Ended), t => new Touch { phase = TouchPhase.Stationary, position = t.position });
            s_Down.Clear();
        }

        public static void ResetAll()
        {
            s_Held.Clear(); s_Down.Clear();
            s_Touches = new Touch[0];
            acceleration = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKey(string name) { return GetKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true)); }

        // Unity's default input manager: which keys drive each virtual axis and button.
        static KeyCode[] PositiveKeys(string axis)
        {
            switch (axis)
            {
                case "Horizontal": return new[] { KeyCode.D, KeyCode.RightArrow };
                case "Vertical": return new[] { KeyCode.W, KeyCode.UpArrow };
                case "Fire1": return new[] { KeyCode.LeftControl, KeyCode.Mouse0 };
                case "Fire2": return new[] { KeyCode.LeftAlt, KeyCode.Mouse1 };
                default: throw new ArgumentException("Input Axis " + axis + " is not setup.");
            }
        }
        static KeyCode[] NegativeKeys(string axis)
        {
            switch (axis)
            {
                case "Horizontal": return new[] { KeyCode.A, KeyCode.LeftArrow };
                case "Vertical": return new[] { KeyCode.S, KeyCode.DownArrow };
                default: return new KeyCode[0];
            }
        }

        // Keyboard axes are read without Unity's sensitivity/gravity easing: held keys give -1, 0 or 1.
        // On a phone the mouse axes follow the first finger's move, at the mouse's sensitivity of 0.1.
        public static float GetAxisRaw(string axisName)
        {
            if (axisName == "Mouse X" || axisName == "Mouse Y")
                return s_Touches.Length == 0 ? 0f : (axisName == "Mouse X" ? s_Touches[0].deltaPosition.x : s_Touches[0].deltaPosition.y) * 0.1f;
            float v = 0f;
            foreach (KeyCode k in PositiveKeys(axisName)) if (GetKey(k)) { v += 1f; break; }
            foreach (KeyCode k in NegativeKeys(axisName)) if (GetKey(k)) { v -= 1f; break; }
            return v;
        }
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        public static bool GetButton(string buttonName)
        {
            foreach (KeyCode k in PositiveKeys(buttonName)) if (GetKey(k)) return true;
            return false;
        }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }
    }
}
