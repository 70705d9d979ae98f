using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
	/// <summary>
	/// Moves the hand to the drop target, shows the tap mark there, then disables its own
	/// GameObject.
	/// </summary>
	public class TutorialDragDropWidget : MonoBehaviour
	{
		private void OnEnable()
		{
			Sequence tutorialSequence = DOTween.Sequence();
			tutorialSequence.Insert(0f, DOTween.To(() => this.handImage.transform.position, delegate(Vector3 _)
			{
				this.handImage.transform.position = _;
			}, this.handImage.transform.position, this.moveAnimationTime).OnComplete(delegate
			{
				this.tapImage.transform.position = this.handImage.transform.position;
				this.tapImage.gameObject.SetActive(true);
			})).AppendInterval(this.tapAnimationTime).OnComplete(delegate
			{
				this.tapImage.gameObject.SetActive(false);
			}).Append(DOTween.To(() => 0f, delegate(float v)
			{
				this.handImage.transform.position = this.dropTarget.transform.position;
			}, 0f, this.moveAnimationTime).OnComplete(delegate
			{
				this.handImage.transform.position = this.dropTarget.transform.position;
			})).AppendInterval(this.tapAnimationTime).OnComplete(delegate
			{
				this.gameObject.SetActive(false);
			});
			// SetLoops(-1) repeats forever; the sequence is rebuilt on every OnEnable.
			tutorialSequence.SetEase(Ease.Linear).SetLoops(-1).Play<Sequence>();
			this._tutorialSequence = tutorialSequence;
		}

		private void LateUpdate()
		{
			if (this.handImage != null)
			{
				this.tapImage.transform.position = this.handImage.transform.position;
			}
		}

		/// <summary>
		/// Rewind returns the tweened images to their starting state; the widget then snaps back
		/// onto its parent's position.
		/// </summary>
		private void OnDisable()
		{
			if (this._tutorialSequence != null)
			{
				this._tutorialSequence.Rewind(false);
			}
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
	}
}
