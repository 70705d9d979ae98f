using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.BoxTower;

/// <summary>
/// The machine beside the tower; its pusher pushes forward and back.
/// </summary>
public class MachineController : MonoBehaviour
{
    public static MachineController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void MachinePush()
    {
        transform.DOPunchPosition(Vector3.forward * 0.5f, 0.5f);
    }
}
