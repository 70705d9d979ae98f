/*
 * Moves a hand image round a figure eight, one lap every animationTime seconds. The figure is
 * centred where the hand was when the widget was enabled. LateUpdate keeps the tap image on the
 * hand, and OnDisable puts the hand back on the centre.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
	public class TutorialEightWidget : MonoBehaviour
	{
		private void OnEnable()
		{
			this.tapImage.transform.position = this.handImage.transform.position;
			this._handStartPosition = this.handImage.transform.position;
		}

		private void Update()
		{
			// The phase follows global time, not the moment of enabling: an animationTime of 4 at
			// Time.time 9 gives 0.25.
			float time = Mathf.Repeat(Time.time / this.animationTime, 1f);
			Vector2 eightPosition = this.SampleFromEightShape(time);
			Vector3 worldPos = this._handStartPosition + new Vector3(eightPosition.x * this.shapeSize.x, eightPosition.y * this.shapeSize.y, 0f);
			this.handImage.transform.position = worldPos;
		}

		/// <summary>
		/// The hand goes back to the figure's centre, so the next showing draws it in the same place.
		/// </summary>
		private void OnDisable()
		{
			this.handImage.transform.position = this._handStartPosition;
		}

		private void LateUpdate()
		{
			if (this.handImage != null)
			{
				this.tapImage.transform.position = this.handImage.transform.position;
			}
		}

		/// <summary>
		/// x runs from -1 to 1 and y stays within ±0.5; the curve passes through the centre at
		/// factors 0.25 and 0.75.
		/// </summary>
		private Vector2 SampleFromEightShape(float factor)
		{
			float angle = 6.2831855f * factor;
			return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle) * Mathf.Cos(angle));
		}

		/// <summary>
		/// Traced around the widget's own position, joining samples taken every 0.1 of a lap.
		/// </summary>
		private void OnDrawGizmosSelected()
		{
			Vector3 position = base.transform.position;
			Gizmos.color = Color.cyan;
			Vector3 from = position + new Vector3(this.SampleFromEightShape(0f).x * this.shapeSize.x, this.SampleFromEightShape(0f).y * this.shapeSize.y, 0f);
			for (float step = 0.1f; step < 1f; step += 0.1f)
			{
				Vector3 to = position + new Vector3(this.SampleFromEightShape(step).x * this.shapeSize.x, this.SampleFromEightShape(step).y * this.shapeSize.y, 0f);
				Gizmos.DrawLine(from, to);
				from = to;
			}
		}

		[Header("References")]
		public Image handImage;

		public Image tapImage;

		[Header("Animation settings")]
		public float animationTime;

		public Vector2 shapeSize;

		private Vector3 _handStartPosition;
	}
}
