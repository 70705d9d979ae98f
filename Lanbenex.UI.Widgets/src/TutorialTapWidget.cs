using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
	/// <summary>
	/// A tap hint: the mark scales from 1 to 2 over half of animationTime. At animationTime the
	/// hand is doubled and the mark hidden, then pauseTime passes before the loop repeats.
	/// </summary>
	public class TutorialTapWidget : MonoBehaviour
	{
		private void OnEnable()
		{
			Sequence tutorialSequence = DOTween.Sequence();
			tutorialSequence.Insert(0f, DOTween.To(() => 1f, delegate(float v)
			{
				this.tapImage.transform.localScale = v * Vector3.one;
			}, 2f, this.animationTime / 2f));
			tutorialSequence.InsertCallback(this.animationTime, delegate()
			{
				this.handImage.transform.localScale = 2f * Vector3.one;
				this.tapImage.gameObject.SetActive(false);
			});
			tutorialSequence.AppendInterval(this.pauseTime);
			tutorialSequence.SetEase(Ease.Linear).SetLoops(-1).OnStepComplete(this.ResetHand).Play<Sequence>();
			this._tutorialSequence = tutorialSequence;
		}

		/// <summary>
		/// The tap mark follows the hand after all Update-time tweens have run, so it never lags a
		/// frame.
		/// </summary>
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

		public float animationTime;

		private Sequence _tutorialSequence;
	}
}
