// Stand-in for Unity's Rigidbody.AddForce by components.
namespace UnityEngine
{
    public partial class Rigidbody
    {
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
    }
}
