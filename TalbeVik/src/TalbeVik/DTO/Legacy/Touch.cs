/*
 * Copies every field of a Unity touch into a serializable struct, storing the phase and type enums
 * as plain integers.
 */
using System;
using UnityEngine;

namespace TalbeVik.DTO.Legacy {
    [Serializable]
    struct Touch {
        public float altitudeAngle;
        public float azimuthAngle;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int fingerId;
        public float maximumPossiblePressure;
        public int phase;
        public Vector2 position;
        public float pressure;
        public float radius;
        public float radiusVariance;
        public Vector2 rawPosition;
        public int tapCount;
        public int type;

        public Touch(UnityEngine.Touch touch)
        {
            altitudeAngle = touch.altitudeAngle;
            azimuthAngle = touch.azimuthAngle;
            deltaPosition = touch.deltaPosition;
            deltaTime = touch.deltaTime;
            fingerId = touch.fingerId;
            maximumPossiblePressure = touch.maximumPossiblePressure;
            // The enum is kept as its underlying integer, so TouchPhase.Began becomes 0 and
            // reading it back needs a cast to TouchPhase.
            phase = (int)touch.phase;
            position = touch.position;
            pressure = touch.pressure;
            radius = touch.radius;
            radiusVariance = touch.radiusVariance;
            rawPosition = touch.rawPosition;
            tapCount = touch.tapCount;
            // TouchType is flattened the same way as phase, and casting the stored number back to
            // TouchType restores the value.
            type = (int)touch.type;
        }
    }
}
