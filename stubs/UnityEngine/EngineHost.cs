// The stand-in engine's host calls: what Unity's player does (runs frames, feeds input, sets the screen and the prefs file),
// for the start program and the tests. Not a Unity API.
using System;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>A fresh scene: destroys every object in the scene (assets loaded from Resources stay) and resets the clock, input, physics and tweens.</summary>
        public static void Reset()
        {
            EngineLoop.Reset();
            Time.Reset();
            Input.Reset();
            SetScreenSize(1080, 1920);
        }

        /// <summary>Runs one frame of deltaTime seconds in Unity's order.</summary>
        public static void Step(float deltaTime = FrameTime) => EngineLoop.Frame(deltaTime);

        /// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
        public static void Run(float seconds, float deltaTime = FrameTime)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / deltaTime - 1e-4));
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetPrefsFile(string path) => PlayerPrefs.FilePath = path;

        public static void PointerMove(Vector2 position) => Input.SetPointer(position);

        public static void PointerDown(Vector2 position, int button = 0)
        {
            Input.SetPointer(position);
            Input.SetButton(button, true);
        }

        public static void PointerUp(Vector2 position, int button = 0)
        {
            Input.SetPointer(position);
            Input.SetButton(button, false);
        }

        public static void Touch(int fingerId, Vector2 position, TouchPhase phase) => Input.SetTouch(fingerId, position, phase);
        public static void Key(KeyCode key, bool down) => Input.SetKey(key, down);
        public static void SetAxis(string axisName, float value) => Input.SetAxis(axisName, value);

        /// <summary>Clicks the active, interactable button or toggle of that name; false when there is none. An exception in a listener is logged, as Unity's event system does.</summary>
        public static bool Click(string name)
        {
            Selectable target = Object.FindObjectsOfType<Selectable>().FirstOrDefault(s => s.name == name && s.IsClickable());
            if (target == null) return false;
            try
            {
                target.Click();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            return true;
        }
    }
}
