using Lanbenex.UI.Widgets;
using UnityEngine;

/// <summary>
/// Shows the tutorial hand widget that fits a TutorialType, one at a time, at a viewport position.
/// </summary>
public class TutorialHandler : MonoBehaviour
{
	public enum ShowHandType
	{
		SingleHandFromAbove
	}

	[Header("Widgets")]
	public TutorialTapWidget tapWidget;

	public TutorialHoldWidget holdWidget;

	public TutorialDragDropWidget dragDropWidget;

	/// <summary>
	/// Serves the Move kinds, its swipeAngle set to their direction.
	/// </summary>
	public TutorialSwipeWidget swipeWidget;

	public TutorialSliderWidget sliderWidget;

	/// <summary>
	/// Shows the widget for the type at the viewport position, or where it stands when none is given.
	/// </summary>
	public void ShowPopup(TutorialType tutorialType, ShowHandType showHandType, Vector2? viewportPosition)
	{
		this.HidePopup();
		MonoBehaviour widget;
		switch (tutorialType)
		{
			case TutorialType.Tap:
				widget = this.tapWidget;
				break;
			case TutorialType.TapNHold:
				widget = this.holdWidget;
				break;
			case TutorialType.Drag:
				widget = this.dragDropWidget;
				break;
			case TutorialType.MoveUp:
			case TutorialType.MoveVertical:
				this.swipeWidget.swipeAngle = 90f;
				widget = this.swipeWidget;
				break;
			case TutorialType.MoveDown:
				this.swipeWidget.swipeAngle = 270f;
				widget = this.swipeWidget;
				break;
			case TutorialType.MoveRight:
				this.swipeWidget.swipeAngle = 0f;
				widget = this.swipeWidget;
				break;
			case TutorialType.MoveLeft:
				this.swipeWidget.swipeAngle = 180f;
				widget = this.swipeWidget;
				break;
			case TutorialType.LeftOrRight:
				widget = this.sliderWidget;
				break;
			default:
				return;
		}

		if (viewportPosition.HasValue)
		{
			widget.transform.position = new Vector3(viewportPosition.Value.x * Screen.width, viewportPosition.Value.y * Screen.height, 0f);
		}
		widget.gameObject.SetActive(true);
	}

	public void HidePopup()
	{
		foreach (MonoBehaviour widget in new MonoBehaviour[] { this.tapWidget, this.holdWidget, this.dragDropWidget, this.swipeWidget, this.sliderWidget })
		{
			widget.gameObject.SetActive(false);
		}
	}
}
