/*
 * Represents a melted bead that stores its color index and Vector2 coordinates as runtime-only
 * values. It draws through a mesh renderer and is set up with a coordinate and a color.
 */
using System;
using UnityEngine;

#nullable enable

namespace Game.MiniGame.Beading;

public class MeltedBead : MonoBehaviour
{
    [Header("Level"), SerializeField] public MeshRenderer beadRenderer;

    [field: NonSerialized]
    public int ColorIndex { get; private set; }

    [field: NonSerialized]
    public Vector2 Coordinates { get; private set; }

    static readonly int ColorId;

    public void Initialize(Vector2 coordinate) {}

    public void SetColor(Color color, int colorIndex) {}

    static MeltedBead()
    {
    }
}
