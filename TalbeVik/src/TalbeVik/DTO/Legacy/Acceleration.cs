/*
 * Serializable snapshot of device acceleration, orientation as an int and acceleration events.
 */
using System;

namespace TalbeVik.DTO.Legacy
{
    [Serializable]
    internal struct Acceleration
    {
        public UnityEngine.Vector3 acceleration;
        public int deviceOrientation;
        public AccelerationEvent[] events;
    }
}
