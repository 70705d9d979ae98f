/*
 * Gives its object a brief DOTween position shake: 0.13 seconds, strength 0.4, 20 vibrations.
 */
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.CradleRocking
{
    public class CradleRockingCamera : MonoBehaviour
    {
        public void ShakeScreen()
        {
            transform.DOShakePosition(0.13f, 0.4f, 20);
        }
    }
}
