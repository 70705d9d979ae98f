using System;
using UnityEngine;

namespace Lanbenex.InputHandler
{
    /// <summary>
    /// The scene's input source, read from the pointer: a press is a tap taken (onTakeInput, and
    /// the handlers registered through EventHolder.IsInputHandled), and a held pointer works as a
    /// joystick whose axis is the drag from the press point over AxisRadius pixels, at most 1 long.
    /// GameManager hands it out as InputHandler.
    /// </summary>
    public class InputManager : MonoBehaviour
    {
        private const float AxisRadius = 50f;

        private static InputManager _instance;

        /// <summary>
        /// The active one in the scene, or null when there is none.
        /// </summary>
        public static InputManager Instance => _instance != null ? _instance : (_instance = FindObjectOfType<InputManager>());

        public event Action onTakeInput;

        /// <summary>
        /// Raised on every frame the pointer is held, and once with zero when it is released.
        /// </summary>
        public event Action<Vector2> onAxisChanged;

        /// <summary>
        /// The argument is true when the pointer is a touch, false for a mouse.
        /// </summary>
        public event Action<bool> onPointerDown;
        public event Action<bool> onPointerUp;

        public Vector2 Axis { get; private set; }

        private bool _verticalEnabled;
        private bool _verticalInverted;
        private Vector2 _pressPosition;

        /// <summary>
        /// The axis keeps its vertical part only once enabled; inverted flips its sign.
        /// </summary>
        public void Vertical(bool inverted, bool enabled)
        {
            _verticalInverted = inverted;
            _verticalEnabled = enabled;
        }

        public void Register(Action handler) => onTakeInput += handler;
        public void UnRegister(Action handler) => onTakeInput -= handler;

        private void Update()
        {
            bool touch = Input.touchCount > 0;
            if (Input.GetMouseButtonDown(0))
            {
                _pressPosition = Input.mousePosition;
                onPointerDown?.Invoke(touch);
                onTakeInput?.Invoke();
            }

            if (Input.GetMouseButton(0))
            {
                Vector2 axis = Vector2.ClampMagnitude(((Vector2)Input.mousePosition - _pressPosition) / AxisRadius, 1f);
                axis.y = _verticalEnabled ? (_verticalInverted ? -axis.y : axis.y) : 0f;
                Axis = axis;
                onAxisChanged?.Invoke(Axis);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                Axis = Vector2.zero;
                onAxisChanged?.Invoke(Axis);
                onPointerUp?.Invoke(touch);
            }
        }
    }
}
