using UnityEngine;

namespace Game.MiniGame.Beading;

public class HeatGun : MonoBehaviour
{
    [SerializeField] public Transform meltedBeadParent;
    [SerializeField] public float speed;

    /// <summary>
    /// Starts melting each bead under the gun; a bead already melting goes on.
    /// </summary>
    public void MeltBead(params Bead[] beads)
    {
        foreach (Bead bead in beads) bead.StartMelting();
    }

    /// <summary>
    /// Unity raises this only if one collider is a trigger and one side has a Rigidbody.
    /// </summary>
    private void OnTriggerEnter(Collider other) {}
}
