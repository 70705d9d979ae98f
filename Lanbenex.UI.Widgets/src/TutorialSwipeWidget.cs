/*
 * Loops a swipe hint. The tap mark grows, then at tapAnimationTime the hand doubles and the mark
 * hides. Meanwhile the hand moves from its local origin outward along swipeAngle. ResetHand
 * restores the scale and the mark at the end of each loop and when the widget is disabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
	public class TutorialSwipeWidget : MonoBehaviour
	{
		private void OnEnable()
		{
			this._tutorialSequence = DOTween.Sequence();
			this._tutorialSequence.Insert(0f, DOTween.To(() => 1f, delegate(float v)
			{
				this.tapImage.transform.localScale = v * Vector3.one;
			}, 2f, this.tapAnimationTime / 2f));
			this._tutorialSequence.InsertCallback(this.tapAnimationTime, delegate()
			{
				this.handImage.transform.localScale = 2f * Vector3.one;
				this.tapImage.gameObject.SetActive(false);
			});
			this._tutorialSequence.AppendInterval(this.pauseTime);
			// v runs from 0 to 1 and scales the full offset, so 0.5 puts the hand halfway; the
			// direction is recomputed on every update.
			this._tutorialSequence.Insert(0f, DOTween.To(() => 0f, delegate(float v)
			{
				this.handImage.transform.localPosition = this.swipeAngle.Vector3OnCentimeterPlane() * this.swipeDistance * v;
			}, 1f, this.swipeAnimationTime));
			this._tutorialSequence.SetEase(Ease.Linear).SetLoops(-1).OnStepComplete(this.ResetHand).Play<Sequence>();
		}

		private void LateUpdate()
		{
			if (this.handImage != null)
			{
				this.tapImage.transform.position = this.handImage.transform.position;
			}
		}

		/// <summary>
		/// Ends the loop, so showing the hand again starts one afresh.
		/// </summary>
		private void OnDisable()
		{
			if (this._tutorialSequence != null)
			{
				this._tutorialSequence.Kill(false);
			}
			// Only the scale and the mark are restored; the hand stays at the last position the
			// tween set.
			this.ResetHand();
		}

		/// <summary>
		/// Puts the hand and the tap mark back as each loop starts: the loop enlarged the hand and hid the mark.
		/// </summary>
		private void ResetHand()
		{
			this.handImage.transform.localScale = Vector3.one;
			this.tapImage.gameObject.SetActive(true);
		}

		private void OnDrawGizmosSelected()
		{
			Gizmos.matrix = base.transform.localToWorldMatrix;
			Gizmos.color = Color.yellow;
			Vector3 from = Vector3.zero;
			// The same end point the tween reaches at v 1, drawn in the widget's local space.
			Vector3 to = this.swipeAngle.Vector3OnCentimeterPlane() * this.swipeDistance;
			Gizmos.DrawLine(from, to);
		}

		[Header("References")]
		public Image handImage;

		public Image tapImage;

		[Header("Animation settings")]
		public float swipeAngle;

		public float swipeDistance;

		public float pauseTime;

		public float tapAnimationTime;

		public float swipeAnimationTime;

		private Sequence _tutorialSequence;
	}
}
