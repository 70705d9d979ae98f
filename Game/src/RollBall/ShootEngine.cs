using UnityEngine;

namespace RollBall
{
    /// <summary>
    /// A behaviour of the swaddling scene that is switched off once play starts.
    /// </summary>
    public class ShootEngine : MonoBehaviour
    {
    }
}
