/*
 * Tweens the GameObject it is on with DOTween: back to its local origin, to a world Y, or down by
 * an amount. It can also wait in a coroutine, run a callback and then give a short shake.
 */
using System.Collections;
using System;
using UnityEngine;
using DG.Tweening;

namespace Minigame.FruitCutting
{
    public class CameraMover : MonoBehaviour
    {
        // Starts from its rest point
        internal void Initialize()
        {
            transform.localPosition = Vector3.zero;
        }

        internal void Go2Y(float endYpos, float duration = 0.5f)
        {
            transform.DOMoveY(endYpos, duration);
        }

        internal void DecreaseY(float decreaseY, float duration = 0.5f)
        {
            // The target comes from the Y right now, mid-tween or not: at 3 with decreaseY 1.5 it
            // goes to 1.5.
            float endYpos = transform.position.y - decreaseY;
            transform.DOMoveY(endYpos, duration);
        }

        internal void Shake(float delay, Action func)
        {
            StartCoroutine(ShakeWithFunction(delay, func));
        }

        private IEnumerator ShakeWithFunction(float delay, Action func)
        {
            yield return new WaitForSeconds(delay);
            func?.Invoke();
            transform.DOShakePosition(0.35f, 0.15f);
        }
    }
}
