/*
 * Launches the object through its Rigidbody, with a velocity along the line from spawn to target
 * and a random spin.
 */
using System;
using UnityEngine;

namespace FidgetTradingRemasteredMiniGame
{
	[RequireComponent(typeof(Rigidbody))]
	public class ThrowObject : MonoBehaviour
	{
		/// <summary>
		/// Flies once, from where it is along its forward; from then on it is used up.
		/// </summary>
		public void StartFlying()
		{
			this.UsedUp = true;
			base.gameObject.SetActive(true);
			this.GetThrown(base.transform.position, base.transform.position + base.transform.forward);
		}

		public bool UsedUp { get; private set; }

		public void GetThrown(Vector3 spawnPosition, Vector3 targetPosition)
		{
			if (this._rigidbody == null)
			{
				this._rigidbody = base.GetComponent<Rigidbody>();
			}
			this._rigidbody.velocity = Vector3.zero;
			this._rigidbody.angularVelocity = Vector3.zero;
			this._rigidbody.position = spawnPosition;
			// Speed scales with distance: a target 2 units ahead with strength 0.25 gives 0.5
			// units per second. Each spin axis is random within ±π × strength, about ±0.79 rad/s
			// by default.
			Vector3 a = targetPosition - spawnPosition;
			this._rigidbody.velocity = a * this.throwingStrength;
			this._rigidbody.angularVelocity = new Vector3(UnityEngine.Random.Range(-1f, 1f) * Mathf.PI * this.throwingStrength, UnityEngine.Random.Range(-1f, 1f) * Mathf.PI * this.throwingStrength, UnityEngine.Random.Range(-1f, 1f) * Mathf.PI * this.throwingStrength);
		}

		[Header("Data")]
		public Sprite thumbnailSprite;

		public int value;

		public ThrowObjectType ThrowObjectType;

		public float throwingStrength = 0.25f;

		private Rigidbody _rigidbody;
	}
}
