/*
 * Controls a single bead inside the box. Its color is applied through the renderer material's
 * "_Color" property, and the ColorIndex it keeps identifies which palette color it carries.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.Beading;

public class BoxBead : MonoBehaviour
{
    [SerializeField] public Rigidbody rigidBody;
    [SerializeField] public Collider beadCollider;
    [SerializeField] public MeshRenderer beadRenderer;

    /// <summary>
    /// NonSerialized backing fields keep these as runtime-only state that Unity does not save.
    /// </summary>
    [field: NonSerialized]
    public bool IsActive { get; private set; }

    [field: NonSerialized]
    public int ColorIndex { get; private set; }

    [field: NonSerialized]
    public float LocalPositionY { get; private set; }

    /// <summary>
    /// Shader property ID, resolved once by the static constructor before any instance uses it.
    /// </summary>
    static readonly int ColorId;

    private void Awake() { }

    public void SetActiveBead(bool isActive) { }

    public void SetActivePhysics(bool isActive) { }

    public void SetColor(Color color, int colorIndex)
    {
        beadRenderer.material.SetColor(ColorId, color);
        ColorIndex = colorIndex;
    }

    public void SetFirstBead() { }

    static BoxBead()
    {
        ColorId = Shader.PropertyToID("_Color");
    }
}
