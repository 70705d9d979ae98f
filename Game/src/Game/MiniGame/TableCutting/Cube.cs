/*
 * A grid cell that breaks loose once when it enters a trigger tagged K_Release or K_Block. Physics
 * turns on, an impulse is applied, OnReleased fires, and the object is switched off 15 s later.
 */
using System;
using System.Collections;
using Game.Utilities;
using UnityEngine;

namespace Game.MiniGame.TableCutting
{
    public class Cube : MonoBehaviour
    {
        public Renderer thisRenderer;
        public Rigidbody thisRigidbody;
        private bool _isReleased;

        private static readonly int ColorId = Shader.PropertyToID("_Color");
        public event Action OnReleased;

        public void SetColor(Color color)
        {
            // Going through material gives this cube its own material instance, so a colour set on
            // one cube does not spread to the others.
            thisRenderer.material.SetColor(ColorId, color);
        }

        private void Release(Vector3 force)
        {
            // Guards against a second trigger, which would fire OnReleased again and count the
            // same cube twice on the table.
            if (_isReleased) return;

            _isReleased = true;
            thisRigidbody.isKinematic = false;
            thisRigidbody.AddForce(force, ForceMode.Impulse);

            OnReleased?.Invoke();

            StartCoroutine(Deactivate());
        }

        private IEnumerator Deactivate()
        {
            yield return CoroutineData.GetWaitForSeconds(15);
            gameObject.SetActive(false);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("K_Release"))
            {
                Release(new Vector3(2, 1, 0));
            }
            else if (other.CompareTag("K_Block"))
            {
                Release(new Vector3(0, 2, 0));
            }
        }
    }
}
