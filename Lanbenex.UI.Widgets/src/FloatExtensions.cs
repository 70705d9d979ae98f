using UnityEngine;

namespace Lanbenex.UI.Widgets
{
	public static class FloatExtensions
	{
		/// <summary>
		/// The unit direction of an angle in degrees on the screen plane: 0 points right, 90 up.
		/// </summary>
		public static Vector3 Vector3OnCentimeterPlane(this float angle)
		{
			return new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f);
		}
	}
}
