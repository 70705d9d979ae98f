// Stand-in for Unity's immediate-mode GUI (IMGUI): Event.current, GUI.Button and GUI.Label, run by OnGUI passes the host sends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8,
        DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, DragExited = 15, ContextClick = 16
    }

    [Flags]
    public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

    public enum CursorLockMode { None, Locked, Confined }

    public partial class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
        public int button { get; set; }
        public EventModifiers modifiers { get; set; }
        public int clickCount { get; set; }

        public void Use() => type = EventType.Used;
    }

    public static partial class GUI
    {
        private static readonly List<(Rect rect, string text)> s_Labels = new List<(Rect, string)>();
        private static Rect? s_PressedButton;

        /// <summary>The labels drawn by the last repaint pass.</summary>
        internal static IReadOnlyList<(Rect rect, string text)> Labels => s_Labels;

        internal static void BeginPass(Event e)
        {
            Event.current = e;
            if (e.type == EventType.Repaint) s_Labels.Clear();
        }

        /// <summary>True for the mouse release over the button that was pressed, as Unity's button reports a click.</summary>
        public static bool Button(Rect position, string text)
        {
            Event e = Event.current;
            if (e == null || !position.Contains(e.mousePosition)) return false;
            if (e.type == EventType.MouseDown)
            {
                // The press is remembered by its rect, not by a control ID as in Unity, so two
                // buttons with equal rects share one pressed state.
                s_PressedButton = position;
                e.Use();
                return false;
            }
            if (e.type != EventType.MouseUp || s_PressedButton != position) return false;
            s_PressedButton = null;
            e.Use();
            return true;
        }

        public static void Label(Rect position, string text)
        {
            // Only the text and rect are recorded and nothing is drawn, unlike Unity, which
            // renders the label during repaint.
            if (Event.current?.type == EventType.Repaint) s_Labels.Add((position, text));
        }
    }
}
