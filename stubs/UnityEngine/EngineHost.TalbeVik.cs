// The stand-in engine's host calls for IMGUI: a repaint pass and a click, sent to OnGUI as Unity's player does. Not a Unity API.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Runs an OnGUI repaint pass over the running behaviours.</summary>
        public static void GuiRepaint() => EngineLoop.SendGuiEvent(new Event { type = EventType.Repaint });

        /// <summary>A mouse click at a GUI position (pixels from the top left): a press and a release pass through OnGUI.</summary>
        public static void GuiClick(Vector2 guiPosition)
        {
            EngineLoop.SendGuiEvent(new Event { type = EventType.MouseDown, mousePosition = guiPosition, clickCount = 1 });
            EngineLoop.SendGuiEvent(new Event { type = EventType.MouseUp, mousePosition = guiPosition, clickCount = 1 });
        }
    }

    internal static partial class EngineLoop
    {
        internal static void SendGuiEvent(Event e)
        {
            GUI.BeginPass(e);
            foreach (Behaviour b in s_Behaviours.ToArray())
                if (Object.IsAlive(b) && b.isActiveAndEnabled) Send(b, "OnGUI", null);
            Event.current = null;
        }
    }
}
