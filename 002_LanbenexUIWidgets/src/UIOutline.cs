using System.Collections.Generic;
using Il2CppDummyDll;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets;

[Token(Token = "0x2000028")]
[Attribute(Name = "AddComponentMenu", RVA = "0x4AE9C0", Offset = "0x4AE9C0")]
public class UIOutline : BaseMeshEffect
{
    [Token(Token = "0x1700003C")]
    public Vector2 effectDistance
    {
        [Token(Token = "0x6000164")]
        [Address(RVA = "0xC579AC", Offset = "0xC579AC", VA = "0xC579AC")]
        get
        {
            return m_EffectDistance;
        }
        [Token(Token = "0x6000165")]
        [Address(RVA = "0xC579C0", Offset = "0xC579C0", VA = "0xC579C0")]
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

    [Token(Token = "0x1700003D")]
    public bool useGraphicAlpha
    {
        [Token(Token = "0x6000166")]
        [Address(RVA = "0xC57B5C", Offset = "0xC57B5C", VA = "0xC57B5C")]
        get
        {
            return m_UseGraphicAlpha;
        }
        [Token(Token = "0x6000167")]
        [Address(RVA = "0xC57B64", Offset = "0xC57B64", VA = "0xC57B64")]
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
    [Token(Token = "0x6000169")]
    [Address(RVA = "0xC57C94", Offset = "0xC57C94", VA = "0xC57C94", Slot = "20")]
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
    [Token(Token = "0x600016A")]
    [Address(RVA = "0xC58068", Offset = "0xC58068", VA = "0xC58068")]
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
    [Token(Token = "0x400013D")]
    [FieldOffset(Offset = "0x10")]
    [SerializeField]
    private Vector2 m_EffectDistance;

    /// <summary>
    /// Serialized by name like m_EffectDistance, so the same renaming rule applies.
    /// </summary>
    [Token(Token = "0x400013E")]
    [FieldOffset(Offset = "0x18")]
    [SerializeField]
    private bool m_UseGraphicAlpha;

    [Token(Token = "0x400013F")]
    private const float kMaxEffectDistance = 600f;
}
