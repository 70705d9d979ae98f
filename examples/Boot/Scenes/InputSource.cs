using Lanbenex.InputHandler;
using UnityEngine;
using static Boot.SceneBuilder;

namespace Boot.Scenes
{
    /// <summary>The scene's one input source, which Baby Oiling, Baby Swaddling, Fruit Cutting and Sorted On Rods read; the first of their parts builds it.</summary>
    public static class InputSource
    {
        public static InputManager Ensure(Transform parent) =>
            parent.GetComponentInChildren<InputManager>(true) ?? Child<InputManager>(parent, "InputManager");
    }
}
