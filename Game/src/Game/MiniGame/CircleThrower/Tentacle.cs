/*
 * Records the first OnWheelHit after each enable and raises OnHitWheel once. Later calls are
 * ignored until re-enabling resets Hit. Any tweens it holds are killed when it is destroyed.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.CircleThrower;

public class Tentacle : MonoBehaviour
{
    public event System.Action OnHitWheel;

    [SerializeField]
    private MeshFilter waterWheelMeshFilter;

    public bool Hit { get; private set; }

    private Vector3 hitMovePos;
    private Tween tween;
    private Tween _scaleTween;

    private void OnEnable()
    {
        Hit = false;
    }

    public void OnWheelHit(Mesh mesh)
    {
        if (Hit)
        {
            return;
        }

        Hit = true;
        OnHitWheel?.Invoke();
    }

    private void OnDestroy()
    {
        tween?.Kill();
        _scaleTween?.Kill();
    }
}
