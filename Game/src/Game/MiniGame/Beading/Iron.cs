/*
 * Trigger component for colliders entering it, with a parent transform for melted beads.
 */
using UnityEngine;

namespace Game.MiniGame.Beading;

public class Iron : MonoBehaviour
{
    [SerializeField] public Transform meltedBeadParent;

    /// <summary>
    /// Unity calls this when another collider enters this object's trigger collider.
    /// </summary>
    private void OnTriggerEnter(Collider other) {}
}
