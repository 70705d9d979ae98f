using UnityEngine;

namespace Game.MiniGame.Beading;

public class FinishedBeadBox : MonoBehaviour
{
    [Header("Prefabs"), SerializeField] public MeltedBead meltedBeadPrefab;
    [SerializeField] public BeadingLevel beadingLevel;
    [Header("Parts"), SerializeField] public Transform holderTransform;
    [SerializeField] public MeshRenderer beadRenderer;

    /// <summary>
    /// The box itself, which the melted beads spawned for it are put under.
    /// </summary>
    public Transform R => transform;

    public void Create() {}

    /// <summary>
    /// Gizmos drawn here appear only while this object is selected in the editor.
    /// </summary>
    private void OnDrawGizmosSelected() {}
}
