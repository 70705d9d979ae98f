using UnityEngine;

namespace Game.MiniGame.Beading;

/// <summary>
/// The syringe's plunger, drawn in the colour of the beads it pushes.
/// </summary>
public class Pusher : MonoBehaviour
{
    [SerializeField] public MeshRenderer pusherRenderer;

    public void SetColor(Color color)
    {
        pusherRenderer.material.color = color;
    }
}
