/*
 * Serializable copy of the fields of a Unity IMGUI Event, such as type, modifiers, key code,
 * character, mouse position and delta, pressure and pointer type, so the event can be stored as
 * data.
 */
using System;
using UnityEngine;

namespace TalbeVik.DTO
{
    [Serializable]
    internal class GuiEvent
    {
        public EventModifiers modifiers;
        public EventType type;
        public int button;
        public char character;
        public int clickCount;
        public string commandName;
        public Vector2 delta;
        public int displayIndex;
        public KeyCode keyCode;
        public Vector2 mousePosition;
        public float pressure;
        public int pointerType;
    }
}
