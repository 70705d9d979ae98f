/*
 * Shows a countdown on a TextMeshPro label and reports when it runs out. StartCountdown sets an
 * end moment on Time.time and restores the label's cached look. LateUpdate then recomputes the
 * time left each frame, redraws the text and applies the warning tint and scale; on reaching zero
 * it stops and raises OnCountdownFinished. The text is rewritten only when the shown number
 * changes, with _preFormatedTotalSeconds holding the last value written. Awake must run before
 * StartCountdown, since it caches the text component and its original colour and scale.
 */
using System;
using TMPro;
using UnityEngine;

namespace Lanbenex.UI.Widgets
{
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class CountdownTextWidget : MonoBehaviour
	{
		/// <summary>
		/// Raised once, in the frame where TimeLeft first reaches zero or less; another
		/// StartCountdown call is needed before it can fire again.
		/// </summary>
		public event Action OnCountdownFinished;

		public bool IsCountdownActive { get; private set; }

		public float DurationInSeconds { get; private set; }

		public float TimeLeft { get; private set; }

		public float TimeLeftClamped { get; private set; }

		private void Awake()
		{
			this._text = base.GetComponent<TextMeshProUGUI>();
			// The cached colour and scale let StartCountdown undo the warning look left by an
			// earlier run.
			this._originalColor = this._text.color;
			this._originalScale = this._text.transform.localScale;
			this.IsCountdownActive = false;
		}

		public void StartCountdown(float durationInSeconds)
		{
			// -1 never equals a whole-second count of zero or more, so the ApplyTimeFormat call
			// below always writes text.
			this._preFormatedTotalSeconds = -1;
			this.DurationInSeconds = durationInSeconds;
			this._countdownFinishTime = Time.time + this.DurationInSeconds;
			this.TimeLeft = this.DurationInSeconds;
			this.TimeLeftClamped = this.TimeLeft;
			this.ApplyTimeFormat(this.TimeLeft);
			this._text.color = this._originalColor;
			this._text.transform.localScale = this._originalScale;
			this.IsCountdownActive = true;
		}

		private void LateUpdate()
		{
			if (!this.IsCountdownActive)
			{
				return;
			}
			// Usually a little below zero on the last frame: a finish time of 12.0 read at 12.03
			// gives -0.03.
			this.TimeLeft = this._countdownFinishTime - Time.time;
			this.TimeLeftClamped = Mathf.Clamp(this.TimeLeft, 0f, this.DurationInSeconds);
			// Formatting comes before the end check, and the (int) casts truncate toward zero, so
			// -0.03 shows as 0.
			this.ApplyTimeFormat(this.TimeLeft);
			this.ApplyWarning(this.TimeLeft);
			if (this.TimeLeft <= 0f)
			{
				this.IsCountdownActive = false;
				this.TimeLeft = 0f;
				this.OnCountdownFinished?.Invoke();
			}
		}

		private void ApplyTimeFormat(float timeLeft)
		{
			TimeSpan timeSpan = TimeSpan.FromSeconds(timeLeft);
			switch (this.timerFormat)
			{
			case CountdownTextWidget.TimerFormat.SecondMinDigit:
			{
				// Truncated: a countdown of 10 shows 10 at the start and 9 as soon as any time has
				// passed.
				int seconds = (int)timeSpan.TotalSeconds;
				if (seconds != this._preFormatedTotalSeconds)
				{
					this._text.SetText(string.Format("{0}", seconds), true);
					this._preFormatedTotalSeconds = seconds;
					return;
				}
				break;
			}
			case CountdownTextWidget.TimerFormat.SecondTwoDigit:
			{
				int seconds2 = (int)timeSpan.TotalSeconds;
				if (seconds2 != this._preFormatedTotalSeconds)
				{
					this._text.SetText(string.Format("{0:00}", seconds2), true);
					this._preFormatedTotalSeconds = seconds2;
					return;
				}
				break;
			}
			case CountdownTextWidget.TimerFormat.SecondThreeDigit:
			{
				int seconds3 = (int)timeSpan.TotalSeconds;
				if (seconds3 != this._preFormatedTotalSeconds)
				{
					this._text.SetText(string.Format("{0:000}", seconds3));
					this._preFormatedTotalSeconds = seconds3;
					return;
				}
				break;
			}
			case CountdownTextWidget.TimerFormat.MinuteMinDigitSecondTwoDigit:
			{
				int secondsRemainPart = (int)timeSpan.TotalSeconds;
				// The integer division happens before the cast: 125 seconds gives 2 minutes and a
				// seconds part of 5, shown as 2:05.
				int minutes = Mathf.RoundToInt((float)(secondsRemainPart / 60));
				secondsRemainPart -= minutes * 60;
				// Under one minute only the whole seconds appear, as 45 rather than 0:45.
				if (timeSpan.TotalMinutes >= 1.0)
				{
					if (secondsRemainPart != this._preFormatedTotalSeconds)
					{
						this._text.SetText(string.Format("{0}:{1:00}", minutes, secondsRemainPart), true);
						this._preFormatedTotalSeconds = secondsRemainPart;
						return;
					}
				}
				else
				{
					int wholeSeconds = (int)timeSpan.TotalSeconds;
					if (wholeSeconds != this._preFormatedTotalSeconds)
					{
						this._text.SetText(string.Format("{0}", wholeSeconds), true);
						this._preFormatedTotalSeconds = wholeSeconds;
						return;
					}
				}
				break;
			}
			case CountdownTextWidget.TimerFormat.MinuteTwoDigitSecondTwoDigit:
			{
				int secondsRemainPart2 = (int)timeSpan.TotalSeconds;
				int minutes2 = Mathf.RoundToInt((float)(secondsRemainPart2 / 60));
				secondsRemainPart2 -= minutes2 * 60;
				if (timeSpan.TotalMinutes >= 1.0)
				{
					if (secondsRemainPart2 != this._preFormatedTotalSeconds)
					{
						this._text.SetText(string.Format("{0:00}:{1:00}", minutes2, secondsRemainPart2), true);
						this._preFormatedTotalSeconds = secondsRemainPart2;
						return;
					}
				}
				else
				{
					int wholeSeconds2 = (int)timeSpan.TotalSeconds;
					this._text.SetText(string.Format("{0:00}", wholeSeconds2), true);
				}
				break;
			}
			default:
				return;
			}
		}

		/// <summary>
		/// Within the last warningDuration seconds the label takes warningColor and scales from
		/// warningScale times its original size at zero up to the original size at warningDuration:
		/// with 5 and 1.5, a TimeLeft of 2.5 gives t 0.5 and 1.25 times the size.
		/// </summary>
		private void ApplyWarning(float timeLeft)
		{
			if (!this.useWarning)
			{
				return;
			}
			if (this.TimeLeft <= this.warningDuration)
			{
				this._text.color = this.warningColor;
				float t = this.TimeLeft / this.warningDuration;
				Vector3 scale = Vector3.Lerp(this._originalScale * this.warningScale, this._originalScale, t);
				this._text.transform.localScale = scale;
				return;
			}
		}

		[Header("Time format")]
		public CountdownTextWidget.TimerFormat timerFormat;

		[Header("Warning settings")]
		public bool useWarning;

		public float warningDuration;

		public Color warningColor;

		public float warningScale;

		private TextMeshProUGUI _text;

		private Color _originalColor;

		private Vector3 _originalScale;

		private float _countdownFinishTime;

		/// <summary>
		/// Last value written; for the minute formats it holds only the seconds part.
		/// </summary>
		private int _preFormatedTotalSeconds;

		public enum TimerFormat
		{
			SecondMinDigit,
			SecondTwoDigit,
			SecondThreeDigit,
			MinuteMinDigitSecondTwoDigit,
			MinuteTwoDigitSecondTwoDigit
		}
	}
}
