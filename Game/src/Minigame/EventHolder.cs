using System;
using Lanbenex.InputHandler;
using Minigame.BabySwaddling;

namespace Minigame
{
    /// <summary>
    /// The mini-games' event channels.
    /// </summary>
    public static class EventHolder
    {
        /// <summary>
        /// A tap taken: the scene's input manager, whose onTakeInput the handlers join.
        /// </summary>
        public static InputManager IsInputHandled => InputManager.Instance;

        /// <summary>
        /// A cloth piece of Baby Swaddling and whether it is closed.
        /// </summary>
        public static readonly EventChannel<(RollObject, bool)> ClothStatus = new EventChannel<(RollObject, bool)>();
    }

    public class EventChannel<T>
    {
        private event Action<T> _handlers;

        public void Register(Action<T> handler) => _handlers += handler;
        public void UnRegister(Action<T> handler) => _handlers -= handler;
        public void Trigger(T value) => _handlers?.Invoke(value);
    }
}
