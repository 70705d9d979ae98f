using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
	/// <summary>
	/// Presses at the hand's start, drags the hand to the drop target, lets go there and pauses, then starts again.
	/// </summary>
	public class TutorialDragDropWidget : MonoBehaviour
	{
		private void OnEnable()
		{
			this._handStartPosition = this.handImage.transform.position;
			this.ResetHand();
			Sequence tutorialSequence = DOTween.Sequence();
			tutorialSequence.AppendInterval(this.tapAnimationTime);
			tutorialSequence.Append(DOTween.To(() => this._handStartPosition, delegate(Vector3 position)
			{
				this.handImage.transform.position = position;
			}, this.dropTarget.transform.position, this.moveAnimationTime));
			tutorialSequence.AppendCallback(delegate
			{
				this.tapImage.gameObject.SetActive(false);
			});
			tutorialSequence.AppendInterval(this.pauseTime);
			// SetLoops(-1) repeats forever; the sequence is rebuilt on every OnEnable.
			tutorialSequence.SetEase(Ease.Linear).SetLoops(-1).OnStepComplete(this.ResetHand).Play<Sequence>();
			this._tutorialSequence = tutorialSequence;
		}

		/// <summary>
		/// The hand back at its start with the tap mark pressed, as each loop starts.
		/// </summary>
		private void ResetHand()
		{
			this.handImage.transform.position = this._handStartPosition;
			this.tapImage.gameObject.SetActive(true);
		}

		private void LateUpdate()
		{
			if (this.handImage != null)
			{
				this.tapImage.transform.position = this.handImage.transform.position;
			}
		}

		/// <summary>
		/// The loop ends and the hand goes back to its start; the widget then snaps back onto its
		/// parent's position.
		/// </summary>
		private void OnDisable()
		{
			if (this._tutorialSequence != null)
			{
				this._tutorialSequence.Kill(false);
			}
			this.ResetHand();
			base.transform.position = base.transform.parent.position;
		}

		[Header("References")]
		public Image handImage;

		public Image tapImage;

		public RectTransform dropTarget;

		[Header("Animation settings")]
		public float pauseTime;

		public float tapAnimationTime;

		public float moveAnimationTime;

		private Sequence _tutorialSequence;

		private Vector3 _handStartPosition;
	}
}
