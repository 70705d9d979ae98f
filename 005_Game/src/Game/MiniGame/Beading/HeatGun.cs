using UnityEngine;

namespace Game.MiniGame.Beading;

public class HeatGun : MonoBehaviour
{
    [SerializeField] public Transform meltedBeadParent;
    [SerializeField] public float speed;

    /// <summary>
    /// The heat gun's position in the world, from which it blows straight down.
    /// </summary>
    public Vector3 R
    {
        get => transform.position;
        set => transform.position = value;
    }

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
