using System;
using UnityEngine;

namespace Game.MiniGame.BuildAnimal;

/// <summary>
/// Turns the pointer into input events: a press raises OnInputBegan and its release OnInputEnded.
/// </summary>
public class InputProvider : MonoBehaviour
{
    public event Action OnInputBegan;
    public event Action OnInputEnded;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OnInputBegan?.Invoke();
        }

        if (Input.GetMouseButtonUp(0))
        {
            OnInputEnded?.Invoke();
        }
    }
}
