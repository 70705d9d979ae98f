/*
 * Turns pointer presses and drags into a knob offset clamped to a radius, which is written to the
 * knob image and published through Value and OnValueChanged. The pointer handlers feed KnobUpdate.
 * It measures the pointer in the widget's own rect, or with dynamic positioning in a content
 * container moved to each press point. Releasing records the time and can recenter the knob. When
 * dynamic positioning and auto-hide are both on, LateUpdate then fades the container out after a
 * delay.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using UnityEngine.Serialization;

namespace Lanbenex.UI.Widgets
{
	public class VirtualJoystickWidget : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
	{
		[Header("References")]
		[FormerlySerializedAs("inputContainer")]
		public CanvasGroup contentCanvasGroup;
		public Image knobImage;

		[Header("Down and Up action logics")]
		[Tooltip("resets knob position when finger up")]
		public bool resetOnInputUp = true;

		public float knobMoveRadius = 50;

		[Header("Dynamic Positioning")]
		[Tooltip("if selected, knob will be at pointer position and submit container will be show/hide depends on input state")]
		public bool useDynamicPositioning;
		[Tooltip("if selected, cointainer alpha will go to 0 after x second from finger up")]
		public bool autoHideAtDynamicPositioning;
		[Tooltip("x second to fade alpha 0 from finger up")]
		public float autoHideFadeDelay = 1f;
		[Tooltip("fade alpha to 0 process time")]
		public float autoHideFadeDuration = 0.5f;
		[Tooltip("if it is selected, container cannot reacts when pointer entering with mouse left button pressed")]
		public bool autoHideWaitInitialInput;
		/// <summary>
		/// knob offset in canvas-local units, never longer than knobMoveRadius; it is not
		/// normalized
		/// </summary>
		public Vector2 Value {get; private set;}
		
		private Canvas _canvas;
		private RectTransform _rectTransform;
		private RectTransform _contentContainer;
		private Vector2 _anchorDifference;
		private bool _isPointerDown;
		private float _lastPointerUpTime;
		private bool _isInitialInputDone;

		public event Action<Vector2> OnValueChanged;

		private void Awake()
		{
			_rectTransform = GetComponent<RectTransform>();
			_canvas = GetComponentInParent<Canvas>();
			_contentContainer = (RectTransform)contentCanvasGroup.transform;
			// Per-axis anchor span, nonzero only on stretched axes; KnobUpdate uses it to shift
			// the pointer point when positioning is fixed.
			_anchorDifference = _rectTransform.anchorMax - _rectTransform.anchorMin;

			if (resetOnInputUp)
			{
				Reset();
			}
		}

		private void OnEnable()
		{
			_rectTransform = GetComponent<RectTransform>();
		}

		public void Reset()
		{
			knobImage.rectTransform.anchoredPosition = Vector2.zero;
			Value = Vector2.zero;
			OnValueChanged?.Invoke(Value);
		}

		private void LateUpdate()
		{
			// auto fade alpha at dynamic positioning
			if (!_isPointerDown && useDynamicPositioning && autoHideAtDynamicPositioning && contentCanvasGroup.alpha > 0)
			{
				// Seconds since the last release, counted from time 0 before any release. With a
				// delay of 1 and a duration of 0.5, alpha is 0.5 at 1.25 s and 0 from 1.5 s on,
				// after which the alpha check above skips this block.
				float v = Time.time - _lastPointerUpTime;
				float a;
				if (v >= autoHideFadeDelay + autoHideFadeDuration)
				{
					contentCanvasGroup.alpha = 0;
					return;
				}
				else if (v >= autoHideFadeDelay)
				{
					a = 1 - ((v - autoHideFadeDelay) / autoHideFadeDuration);
				}
				else
				{
					a = 1;
				}

				contentCanvasGroup.alpha = a;
			}
		}

		private void KnobUpdate(PointerEventData data)
		{
			// localPoint is in canvas units, as the radius is, whatever the canvas scaleFactor
			var local = useDynamicPositioning ? _contentContainer : _rectTransform;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(local, data.position, data.pressEventCamera, out var localPoint);

			if (!useDynamicPositioning)
			{
				// Shifts the point by half the size on each stretched axis: anchors spanning (1,
				// 0) with a sizeDelta of (200, 100) subtract (100, 0).
				localPoint -= _anchorDifference * local.sizeDelta / 2;
			}

			// Value always equals the knob position; a point at (300, 400) with a limit of 100
			// becomes (60, 80)
			if (Vector2.Distance(localPoint, Vector2.zero) >= knobMoveRadius)
			{
				knobImage.rectTransform.anchoredPosition = Vector2.ClampMagnitude(localPoint, knobMoveRadius);
				Value = Vector2.ClampMagnitude(localPoint, knobMoveRadius);
				OnValueChanged?.Invoke(Value);
			}
			else
			{
				knobImage.rectTransform.anchoredPosition = localPoint;
				Value = localPoint;
				OnValueChanged?.Invoke(Value);
			}
		}
		
		public void OnDrag(PointerEventData eventData)
		{
			KnobUpdate(eventData);
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			_isPointerDown = true;
			if (useDynamicPositioning)
			{
				// the press point in the widget's local space, where the container sits
				RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, eventData.position, eventData.pressEventCamera, out var pressPoint);
				// The container moves to each press, so KnobUpdate measures the drag from where
				// the finger went down.
				_contentContainer.anchoredPosition = pressPoint;
				// With autoHideWaitInitialInput on, the very first press leaves the container
				// hidden, because _isInitialInputDone is only set after this line; later presses
				// show it fully.
				contentCanvasGroup.alpha = autoHideWaitInitialInput ? _isInitialInputDone ? 1 : 0 : 1;
			}
			KnobUpdate(eventData);
			_isInitialInputDone = true;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			_isPointerDown = false;
			// This is the start point for the fade timing that LateUpdate reads.
			_lastPointerUpTime = Time.time;
			if (resetOnInputUp)
			{
				Reset();
			}
		}
		
		private void OnDrawGizmosSelected()
		{
			// Outlines the knob radius around the widget in the Scene view while it is selected.
			Gizmos.DrawWireSphere(transform.position, knobMoveRadius);
		}
	}
}
