using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
	/// <summary>
	/// The tap mark grows from 1 to 2 over half the tap time. At the tap time the hand is set to
	/// double size and the mark is hidden. The hand scale tween from 0.5 to 2 runs from time zero
	/// alongside it.
	/// </summary>
	public class TutorialHoldWidget : MonoBehaviour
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
			// The interval is appended after everything inserted so far, so pauseTime adds idle
			// time at the end of each loop.
			this._tutorialSequence.AppendInterval(this.pauseTime);
			this._tutorialSequence.Insert(0f, DOTween.To(() => 0.5f, delegate(float v)
			{
				this.handImage.transform.localScale = v * Vector3.one;
			}, 2f, this.holdAnimationTime));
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

		[Header("References")]
		public Image handImage;

		public Image tapImage;

		[Header("Animation settings")]
		public float pauseTime;

		public float tapAnimationTime;

		public float holdAnimationTime;

		private Sequence _tutorialSequence;
	}
}
