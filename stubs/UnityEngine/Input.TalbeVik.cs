// Stand-in for the parts of Unity's input the capture SDK reads: the touch's device fields and AccelerationEvent.
namespace UnityEngine
{
    public partial struct Touch
    {
        // A finger on a screen without pressure, radius or stylus sensing reports these, as Unity documents.
        public float altitudeAngle => 0f;
        public float azimuthAngle => 0f;
        public float pressure => 1f;
        public float maximumPossiblePressure => 1f;
        public float radius => 0f;
        public float radiusVariance => 0f;
        public Vector2 rawPosition => position;
        public TouchType type => TouchType.Direct;
    }

    public enum TouchType { Direct, Indirect, Stylus }

    public struct AccelerationEvent
    {
        public Vector3 acceleration { get; set; }
        public float deltaTime { get; set; }
    }
}
