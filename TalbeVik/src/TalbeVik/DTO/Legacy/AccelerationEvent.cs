/*
 * Copies Unity's acceleration event into a serializable struct holding the acceleration vector and
 * its delta time.
 */
using System;
using UnityEngine;

namespace TalbeVik.DTO.Legacy {
    [Serializable]
    struct AccelerationEvent {
        public Vector3 acceleration;
        public float deltaTime;

        public AccelerationEvent(UnityEngine.AccelerationEvent e)
        {
            acceleration = e.acceleration;
            deltaTime = e.deltaTime;
        }
    }
}
