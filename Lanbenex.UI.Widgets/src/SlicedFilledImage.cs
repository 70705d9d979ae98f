using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets
{
	/// <summary>
	/// An image filled from its left edge: only the filled part of the rect is drawn, and each
	/// rebuilt mesh is reported through OnVerticesFillUpdated.
	/// </summary>
	public class SlicedFilledImage : MaskableGraphic
	{
		[SerializeField]
		[Range(0, 1)]
		private float m_FillAmount = 1f;

		/// <summary>
		/// Raised after the vertices are built: total01 is the drawn width over the rect's width,
		/// fill01 the fill amount they were built for.
		/// </summary>
		public event Action<float, float> OnVerticesFillUpdated;

		public float fillAmount
		{
			get => m_FillAmount;
			set
			{
				value = Mathf.Clamp01(value);
				if (m_FillAmount == value) return;
				m_FillAmount = value;
				SetVerticesDirty();
			}
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			Rect rect = rectTransform.rect;
			float xMax = rect.xMin + rect.width * m_FillAmount;
			vh.Clear();
			vh.AddVert(new Vector3(rect.xMin, rect.yMin), color, new Vector2(0f, 0f));
			vh.AddVert(new Vector3(rect.xMin, rect.yMax), color, new Vector2(0f, 1f));
			vh.AddVert(new Vector3(xMax, rect.yMax), color, new Vector2(m_FillAmount, 1f));
			vh.AddVert(new Vector3(xMax, rect.yMin), color, new Vector2(m_FillAmount, 0f));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
			OnVerticesFillUpdated?.Invoke((xMax - rect.xMin) / rect.width, m_FillAmount);
		}
	}
}
