// Stand-in for Unity's Transform.SetLocalPositionAndRotation.
namespace UnityEngine
{
    public partial class Transform
    {
        public void SetLocalPositionAndRotation(Vector3 localPosition, Quaternion localRotation)
        {
            this.localPosition = localPosition;
            this.localRotation = localRotation;
        }
    }
}
