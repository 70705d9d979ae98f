/*
 * Runs the closed box of beads in the beading mini-game. A click on its collider raises
 * OnBoxOpened, and SetBeadCount passes a count to the bead renderer's material as the float
 * "_Size". OpenBox tweens the lid with DOTween and opens the inner BeadBoxArea only once that
 * tween finishes. It then runs the caller's optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DG.Tweening;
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
    [Header("Opening"), SerializeField] public BeadBoxArea _mainBeadBox;
    [SerializeField] public MeshRenderer beadRenderer;

    /// <summary>
    /// Raised when the player taps the box to have it opened.
    /// </summary>
    public event Action? OnBoxOpened;

    /// <summary>
    /// Euler angles in degrees: the lid turns 120 degrees the negative way around its local Z axis.
    /// </summary>
    private static readonly Vector3 OpenLidRotation = new Vector3(0f, 0f, -120f);
    /// <summary>
    /// Tween length in seconds.
    /// </summary>
    private const float OpenDuration = 1f;

    /// <summary>
    /// Unity calls this when a mouse press lands on this object's collider; with no subscribers
    /// nothing happens.
    /// </summary>
    private void OnMouseDown() => OnBoxOpened?.Invoke();

    /// <summary>
    /// The pile of beads the box shows; 0 shows none.
    /// </summary>
    public void SetBeadCount(int count)
    {
        // The int count is passed as a float shader property.
        beadRenderer.material.SetFloat("_Size", count);
    }

    public void Initialize() {}

    public void CreateBeadInRandomPosition(Color color, int colorIndex) {}

    /// <summary>
    /// Callers may omit endAction, in which case it is null and skipped.
    /// </summary>
    public void OpenBox([Optional] Action endAction)
    {
        // The lid swings open; then the area inside tells its listeners.
        topLeftPart.DOLocalRotate(OpenLidRotation, OpenDuration).OnComplete(() =>
        {
            // Sits in OnComplete, so the area opens only after the lid has finished rotating.
            _mainBeadBox.Open();
            endAction?.Invoke();
        });
    }
#nullable disable
    public void PlaceBeadsAtBoxArea(int colorIndex, Vector3 targetPosition, float time) { }

    private IEnumerator PlaceBeadsCoroutine(List<BoxBead> beads, Vector3 targetPosition, float time) { yield return null; }

    private void OnDrawGizmos() { }
}
