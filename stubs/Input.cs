// Stand-in for the Unity engine's Time, Input, KeyCode, Event and immediate-mode GUI: the keys are fed by
// the host (Host.Press, Hold, Release, Type) and read by the scripts frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5,
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressNext = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
        static readonly Queue<char> typed = new Queue<char>();
        internal static char typedNow;
        /// <summary>"RightTrigger" axis value, set by the host for a pad's trigger.</summary>
        public static float rightTrigger;

        internal static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear(); pressNext.Clear(); releaseNext.Clear(); tapped.Clear(); typed.Clear(); rightTrigger = 0; typedNow = '\0';
        }

        internal static void Press(KeyCode key) { pressNext.Add(key); tapped.Add(key); }
        internal static void Hold(KeyCode key) => pressNext.Add(key);
        internal static void Release(KeyCode key) => releaseNext.Add(key);
        internal static void Type(string text) { foreach (char c in text) typed.Enqueue(c); }
        public static bool Typing => typed.Count > 0;

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear(); typedNow = '\0';
            if (typed.Count > 0)
            {
                typedNow = typed.Dequeue();
                var key = KeyOf(typedNow);
                if (key != KeyCode.None) { pressNext.Add(key); tapped.Add(key); }
            }
            foreach (var k in releaseNext) if (held.Remove(k)) up.Add(k);
            foreach (var k in pressNext) if (held.Add(k)) down.Add(k);
            pressNext.Clear(); releaseNext.Clear();
        }

        internal static void EndFrame()
        {
            foreach (var k in tapped.Where(held.Contains).ToList()) releaseNext.Add(k);
            tapped.Clear();
        }

        internal static KeyCode KeyOf(char c)
        {
            if (c == '\n') return KeyCode.Return;
            if (c == '\b') return KeyCode.Backspace;
            char lower = char.ToLowerInvariant(c);
            return Enum.IsDefined(typeof(KeyCode), (int)lower) ? (KeyCode)lower : KeyCode.None;
        }

        internal static KeyCode FirstDown => down.Count > 0 ? down.First() : KeyCode.None;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;

        /// <summary>The axes the game uses, unsmoothed: Horizontal (arrows, A/D), Vertical (arrows, W/S), RightTrigger.</summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        public static float GetAxisRaw(string axisName)
        {
            float Axis(KeyCode neg1, KeyCode neg2, KeyCode pos1, KeyCode pos2) =>
                (held.Contains(pos1) || held.Contains(pos2) ? 1 : 0) - (held.Contains(neg1) || held.Contains(neg2) ? 1 : 0);
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
                case "Vertical": return Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
                case "RightTrigger": return rightTrigger;
                default: throw new ArgumentException($"Input Axis {axisName} is not setup.");
            }
        }
    }

    public enum EventType { KeyDown, KeyUp, Repaint, Layout, Used }

    public class Event
    {
        public EventType type;
        public KeyCode keyCode;
        public char character;
        public static Event current { get; internal set; } = new Event { type = EventType.Repaint };
        public void Use() => type = EventType.Used;
    }

    public static class GUI
    {
        static string nextName = "", focused = "";

        internal static void Clear() { nextName = ""; focused = ""; Event.current = new Event { type = EventType.Repaint }; }

        internal static void BeginFrame()
        {
            var key = Input.FirstDown;
            Event.current = key == KeyCode.None ? new Event { type = EventType.Repaint }
                : new Event { type = EventType.KeyDown, keyCode = key, character = Input.typedNow };
        }

        public static void SetNextControlName(string name) => nextName = name;
        public static string GetNameOfFocusedControl() => focused;
        public static void FocusControl(string name) => focused = name;

        /// <summary>A text box: while focused it takes the typed character of this frame's key event.</summary>
        public static string TextField(Rect position, string text, int maxLength)
        {
            string name = nextName;
            nextName = "";
            var e = Event.current;
            if (name == "" || name != focused || e.type != EventType.KeyDown || e.character == '\0') return text;
            if (e.character == '\b') text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
            else if (e.character >= ' ' && text.Length < maxLength) text += e.character;
            else return text;
            e.Use();
            return text;
        }
    }
}
