using UnityEngine;

namespace Game.MiniGame.Beading
{
    /// <summary>
    /// Beading's tuning: how far a bead melts under the heat gun and how long placing one takes.
    /// </summary>
    [CreateAssetMenu(menuName = "Config/BeadingConfig")]
    public class BeadingConfig : ScriptableObject
    {
        public float MeltingLimit;
        public float PuttingDuration;
    }
}
