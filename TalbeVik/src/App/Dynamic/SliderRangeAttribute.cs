/*
 * Declares a Unity field attribute carrying slider bounds, step, default and a label flag; one
 * field may carry several.
 */
using System;
using UnityEngine;

namespace App.Dynamic
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	internal class SliderRangeAttribute : PropertyAttribute
	{
		public readonly float MinValue;

		public readonly float MaxValue;

		public readonly float StepSize;

		public readonly float DefaultValue;

		public readonly bool ShowValueLabel;
	}
}
