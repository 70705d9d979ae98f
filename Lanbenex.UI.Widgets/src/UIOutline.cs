using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets;

public class UIOutline : BaseMeshEffect
{
    public Vector2 effectDistance
    {
        get
        {
            return m_EffectDistance;
        }
        set
        {
            // Each axis is kept within +-kMaxEffectDistance.
            value.x = Mathf.Clamp(value.x, -kMaxEffectDistance, kMaxEffectDistance);
            value.y = Mathf.Clamp(value.y, -kMaxEffectDistance, kMaxEffectDistance);
            if (m_EffectDistance == value)
            {
                return;
            }
            m_EffectDistance = value;
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }
    }

    public bool useGraphicAlpha
    {
        get
        {
            return m_UseGraphicAlpha;
        }
        set
        {
            m_UseGraphicAlpha = value;
            if (graphic != null)
            {
                graphic.SetVerticesDirty();
            }
        }
    }

    /// <summary>
    /// BaseMeshEffect calls this whenever the graphic rebuilds its mesh, and the VertexHelper holds
    /// that graphic's vertices. Four black copies of the triangles, shifted by effectDistance to
    /// each diagonal, are drawn under the original ones.
    /// </summary>
    public override void ModifyMesh(VertexHelper vh)
    {
        List<UIVertex> verts = ListPool<UIVertex>.Get();
        vh.GetUIVertexStream(verts);
        int count = verts.Count;
        Color32 color = Color.black;
        ApplyShadowZeroAlloc(verts, color, 0, count, m_EffectDistance.x, m_EffectDistance.y);
        ApplyShadowZeroAlloc(verts, color, count, count * 2, m_EffectDistance.x, -m_EffectDistance.y);
        ApplyShadowZeroAlloc(verts, color, count * 2, count * 3, -m_EffectDistance.x, m_EffectDistance.y);
        ApplyShadowZeroAlloc(verts, color, count * 3, count * 4, -m_EffectDistance.x, -m_EffectDistance.y);
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
        ListPool<UIVertex>.Release(verts);
    }

    /// <summary>
    /// Appends a copy of verts[start..end) and turns the range itself into the shadow: moved by
    /// (x, y) and given the colour, whose alpha is scaled by each vertex's alpha when
    /// useGraphicAlpha is on. The copy keeps the originals last, so they draw on top.
    /// </summary>
    protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
    {
        for (int i = start; i < end; i++)
        {
            UIVertex vt = verts[i];
            verts.Add(vt);
            vt.position.x += x;
            vt.position.y += y;
            Color32 newColor = color;
            if (m_UseGraphicAlpha)
            {
                newColor.a = (byte)(newColor.a * verts[i].color.a / 255);
            }
            vt.color = newColor;
            verts[i] = vt;
        }
    }

    /// <summary>
    /// Unity serializes this field by name, so renaming it drops values already saved in scenes and
    /// prefabs.
    /// </summary>
    [SerializeField]
    private Vector2 m_EffectDistance;

    /// <summary>
    /// Serialized by name like m_EffectDistance, so the same renaming rule applies.
    /// </summary>
    [SerializeField]
    private bool m_UseGraphicAlpha;

    private const float kMaxEffectDistance = 600f;
}
