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
            return default(Vector2);
        }
        [Token(Token = "0x6000165")]
        [Address(RVA = "0xC579C0", Offset = "0xC579C0", VA = "0xC579C0")]
        set
        {
        }
    }

    [Token(Token = "0x1700003D")]
    public bool useGraphicAlpha
    {
        [Token(Token = "0x6000166")]
        [Address(RVA = "0xC57B5C", Offset = "0xC57B5C", VA = "0xC57B5C")]
        get
        {
            return default(bool);
        }
        [Token(Token = "0x6000167")]
        [Address(RVA = "0xC57B64", Offset = "0xC57B64", VA = "0xC57B64")]
        set
        {
        }
    }

    /// <summary>
    /// BaseMeshEffect calls this whenever the graphic rebuilds its mesh, and the VertexHelper holds
    /// that graphic's vertices.
    /// </summary>
    [Token(Token = "0x6000169")]
    [Address(RVA = "0xC57C94", Offset = "0xC57C94", VA = "0xC57C94", Slot = "20")]
    public override void ModifyMesh(VertexHelper vh)
    {
    }

    [Token(Token = "0x600016A")]
    [Address(RVA = "0xC58068", Offset = "0xC58068", VA = "0xC58068")]
    protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
    {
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
