/*
 * Holds a cup's mesh renderer and is initialized with one color and its index.
 */
using UnityEngine;

namespace Game.MiniGame.Beading;

public class Cup : MonoBehaviour
{
    [Header("Components"), SerializeField] public MeshRenderer cupRenderer;
    private static readonly int ColorId;

    public void Initialize(Color color, int colorIndex) {}

    static Cup()
    {
    }
}
