/*
 * Marks one bubble popped and plays its animation; the mini game reads isPopped to ignore repeat
 * taps and clears it each round.
 */
using DG.Tweening;
using UnityEngine;

namespace _FidgetPopItMiniGame.Scripts
{
    public class PopitItem : MonoBehaviour
    {
        public Animation popItItemAnim;
        [HideInInspector] public bool isPopped;

        public void PopItPressAnim()
        {
            isPopped = true;
            popItItemAnim.Play();
        }
    }
}
