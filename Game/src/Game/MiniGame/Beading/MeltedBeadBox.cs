using UnityEngine;

namespace Game.MiniGame.Beading;

/// <summary>
/// The bead picture to melt: its four halo ring beads first, then its four string beads.
/// </summary>
public class MeltedBeadBox : MonoBehaviour
{
    [Header("Beads")] public Bead haloRing1;
    public Bead haloRing2, haloRing3, haloRing4;
    public Bead string1, string2, string3, string4;
    [Header("Effects")] public GameObject meltParticle;

    [HideInInspector] public bool isHaloRingMolten;

    /// <summary>
    /// Marks the rings molten once all four have melted enough; true once the strings have as well.
    /// </summary>
    public bool CheckFinishMelting()
    {
        isHaloRingMolten = haloRing1.IsMeltedEnough && haloRing2.IsMeltedEnough && haloRing3.IsMeltedEnough && haloRing4.IsMeltedEnough;
        return isHaloRingMolten && string1.IsMeltedEnough && string2.IsMeltedEnough && string3.IsMeltedEnough && string4.IsMeltedEnough;
    }
}
