using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

#nullable enable

namespace Game.MiniGame.Beading;

public class BeadFirstBox : MonoBehaviour
{
    [Header("Level"), SerializeField] public BoxBead boxBeadPrefab;
    [SerializeField] public Transform beadParent;
    [SerializeField] public Transform topLeftPart;
    [SerializeField] public Transform knifeStartPoint;
    [SerializeField] public Deform.Deformable deformable;
    [SerializeField] public BeadingLevel level;
    [SerializeField] public Transform finishedBeadBoxTransform;
    [Header("Calculations"), SerializeField] public Bounds bounds;

    public void Initialize() {}

    public void CreateBeadInRandomPosition(Color color, int colorIndex) {}

    /// <summary>
    /// With [Optional] and no default value, an omitted callback arrives as null despite the
    /// non-nullable type.
    /// </summary>
    public void OpenBox([Optional] Action endAction) { }
#nullable disable
    public void PlaceBeadsAtBoxArea(int colorIndex, Vector3 targetPosition, float time) { }

    private IEnumerator PlaceBeadsCoroutine(List<BoxBead> beads, Vector3 targetPosition, float time) { yield return null; }

    /// <summary>
    /// Unity calls OnDrawGizmos in the Scene view whether or not this object is selected.
    /// </summary>
    private void OnDrawGizmos() { }
}
