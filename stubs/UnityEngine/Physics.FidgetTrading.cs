// Stand-in for Unity's joints and relative forces: a joint keeps its connected body as plain state (no solver); a relative force is turned by the body's rotation.
namespace UnityEngine
{
    public partial class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }

    public partial class ConfigurableJoint : Joint { }

    public partial class Rigidbody
    {
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
    }
}
