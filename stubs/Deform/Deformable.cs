// Stand-in for Deform (Deform): mesh deformers, which change no mesh here.
using UnityEngine;

namespace Deform
{
    public partial class Deformable : MonoBehaviour { }
}
