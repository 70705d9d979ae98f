// Stand-in for Deform (Deform): the cylindrify deformer, its factor kept as plain state.
using UnityEngine;

namespace Deform
{
    public partial class CylindrifyDeformer : MonoBehaviour
    {
        public float Factor { get; set; }
        public bool IsFactorCalculationDirty { get; set; }
    }
}
