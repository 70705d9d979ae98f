/*
 * Raises OnCubeTriggered whenever a collider whose GameObject has a BoxPiece enters this trigger;
 * all other colliders are ignored.
 */
using System;
using UnityEngine;

namespace Game.MiniGame.BoxTower;

public class FloorTrigger : MonoBehaviour
{
    public event Action OnCubeTriggered;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.GetComponent<BoxPiece>())
        {
            return;
        }

        OnCubeTriggered?.Invoke();
    }
}
