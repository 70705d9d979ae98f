/*
 * Holds a melted-bead prefab, the beading level, a holder transform and a bead renderer for the
 * finished box.
 */
using UnityEngine;

namespace Game.MiniGame.Beading;

public class FinishedBeadBox : MonoBehaviour
{
    [Header("Prefabs"), SerializeField] public MeltedBead meltedBeadPrefab;
    [SerializeField] public BeadingLevel beadingLevel;
    [Header("Parts"), SerializeField] public Transform holderTransform;
    [SerializeField] public MeshRenderer beadRenderer;

    public void Create() {}

    private void OnDrawGizmosSelected() {}
}
