// Stand-in for Unity's Input: pointer, touches, keys and axes as the host sets them (touches also drive the mouse, as on a device).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Input
    {
        /// <summary>
        /// Pointer, button, key, axis and touch state here is only what the host sets, not read
        /// from devices; a press or release shows in the Down and Up queries until EndFrame clears
        /// them.
        /// </summary>
        private static readonly bool[] s_Buttons = new bool[3], s_ButtonsDown = new bool[3], s_ButtonsUp = new bool[3];
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly List<Touch> s_Touches = new List<Touch>();

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => s_Buttons[button];
        public static bool GetMouseButtonDown(int button) => s_ButtonsDown[button];
        public static bool GetMouseButtonUp(int button) => s_ButtonsUp[button];

        public static int touchCount => s_Touches.Count;
        public static Touch[] touches => s_Touches.ToArray();
        public static Touch GetTouch(int index) => s_Touches[index];

        public static bool GetKey(KeyCode key) => key >= KeyCode.Mouse0 ? GetMouseButton(key - KeyCode.Mouse0) : s_Keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => key >= KeyCode.Mouse0 ? GetMouseButtonDown(key - KeyCode.Mouse0) : s_KeysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => key >= KeyCode.Mouse0 ? GetMouseButtonUp(key - KeyCode.Mouse0) : s_KeysUp.Contains(key);
        public static bool anyKeyDown => s_KeysDown.Count > 0 || s_ButtonsDown.Any(b => b);
        /// <summary>
        /// An axis the host never set reads 0 here, whereas Unity throws an ArgumentException for
        /// an axis name not set up in its Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float v) ? v : 0f;

        internal static void Reset()
        {
            for (int i = 0; i < 3; i++) s_Buttons[i] = s_ButtonsDown[i] = s_ButtonsUp[i] = false;
            s_Keys.Clear();
            s_KeysDown.Clear();
            s_KeysUp.Clear();
            s_Axes.Clear();
            s_Touches.Clear();
            mousePosition = Vector3.zero;
        }

        internal static void SetPointer(Vector2 position) => mousePosition = position;

        internal static void SetButton(int button, bool down)
        {
            if (s_Buttons[button] == down) return;
            s_Buttons[button] = down;
            (down ? s_ButtonsDown : s_ButtonsUp)[button] = true;
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down ? !s_Keys.Add(key) : !s_Keys.Remove(key)) return;
            (down ? s_KeysDown : s_KeysUp).Add(key);
        }

        internal static void SetAxis(string name, float value) => s_Axes[name] = value;

        internal static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int index = s_Touches.FindIndex(t => t.fingerId == fingerId);
            Vector2 last = index < 0 ? position : s_Touches[index].position;
            // tapCount is fixed at 1, so quick repeated taps never count up as they do in Unity.
            var touch = new Touch { fingerId = fingerId, position = position, deltaPosition = position - last, phase = phase, tapCount = 1, deltaTime = Time.unscaledDeltaTime };
            if (index < 0) s_Touches.Add(touch);
            else s_Touches[index] = touch;
            if (s_Touches[0].fingerId != fingerId) return;
            SetPointer(position);
            SetButton(0, phase != TouchPhase.Ended && phase != TouchPhase.Canceled);
        }

        /// <summary>After a frame, the down/up flags clear, ended touches go and the rest stand still until moved.</summary>
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) s_ButtonsDown[i] = s_ButtonsUp[i] = false;
            s_KeysDown.Clear();
            s_KeysUp.Clear();
            s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < s_Touches.Count; i++)
            {
                Touch t = s_Touches[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                s_Touches[i] = t;
            }
        }
    }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
