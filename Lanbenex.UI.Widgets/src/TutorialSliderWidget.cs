/*
 * Loops a slide hint. Over the first half of tapAnimationTime the tap mark grows from 1 to 2 times
 * its size. At tapAnimationTime the hand doubles and the mark hides. Meanwhile the hand slides in
 * local space between two points mirrored about the origin. ResetHand runs at the end of each loop
 * and on disable, where the sequence is also killed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
	public class TutorialSliderWidget : MonoBehaviour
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
			// This is appended before the slide is inserted, so the pause starts at
			// tapAnimationTime; with tap 1, pause 0.5 and slide 1.2, a loop lasts 1.5 seconds.
			this._tutorialSequence.AppendInterval(this.pauseTime);
			this._tutorialSequence.Insert(0f, DOTween.To(() => this.GetTargetPoint(false), delegate(Vector3 position)
			{
				this.handImage.transform.localPosition = position;
			}, this.GetTargetPoint(true), this.slideAnimationTime));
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

		private Vector3 GetTargetPoint(bool end)
		{
			// slideAngle is in radians, turning from local z toward local x: 0 gives a start of
			// (0,0,-slideDistance) and an end of (0,0,slideDistance), a path twice slideDistance
			// long.
			Vector3 direction = new Vector3(Mathf.Sin(this.slideAngle), 0f, Mathf.Cos(this.slideAngle));
			if (!end)
			{
				return -direction * this.slideDistance;
			}
			return direction * this.slideDistance;
		}

		private void OnDrawGizmosSelected()
		{
			Gizmos.matrix = base.transform.localToWorldMatrix;
			Gizmos.color = Color.yellow;
			Vector3 from = this.GetTargetPoint(false);
			Vector3 to = this.GetTargetPoint(true);
			Gizmos.DrawLine(from, to);
		}

		[Header("References")]
		public Image handImage;

		public Image tapImage;

		[Header("Animation settings")]
		public float slideAngle;

		public float slideDistance;

		public float pauseTime;

		public float tapAnimationTime;

		public float slideAnimationTime;

		private Sequence _tutorialSequence;
	}
}
