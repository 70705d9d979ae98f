// Stand-in for Unity UI's mesh path (UnityEngine.UI): Graphic rebuilds, VertexHelper, UIVertex, BaseMeshEffect, CanvasUpdate, and RectTransformUtility.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public partial class Graphic
    {
        private static Material s_DefaultGraphicMaterial;
        private bool m_VertsDirty;

        public virtual Material defaultMaterial => s_DefaultGraphicMaterial ??= new Material(Shader.Find("UI/Default"));
        public virtual Material materialForRendering => material;

        protected virtual void OnEnable() => SetVerticesDirty();

        /// <summary>Queues the graphic for the canvas's rebuild at the end of this frame's updates.</summary>
        public virtual void SetVerticesDirty()
        {
            m_VertsDirty = true;
            CanvasUpdateRegistry.Register(this);
        }

        /// <summary>Before rendering: the mesh is rebuilt from OnPopulateMesh and every mesh effect on the object.</summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender || !m_VertsDirty) return;
            m_VertsDirty = false;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
                if (effect.isActiveAndEnabled) effect.ModifyMesh(vh);
        }

        /// <summary>A quad over the rect in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    /// <summary>The graphics waiting for a rebuild; the player loop runs them after LateUpdate, as the canvas does before it renders.</summary>
    internal static class CanvasUpdateRegistry
    {
        private static readonly List<Graphic> s_Dirty = new List<Graphic>();

        internal static void Register(Graphic graphic)
        {
            if (!s_Dirty.Contains(graphic)) s_Dirty.Add(graphic);
        }

        internal static void PerformUpdate()
        {
            Graphic[] dirty = s_Dirty.ToArray();
            s_Dirty.Clear();
            foreach (Graphic graphic in dirty)
                if (graphic && graphic.isActiveAndEnabled) graphic.Rebuild(CanvasUpdate.PreRender);
        }
    }

    /// <summary>A graphic's vertices and triangles while its mesh is built.</summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public int currentVertCount => m_Verts.Count;
        public int currentIndexCount => m_Indices.Count;

        public void Clear()
        {
            m_Verts.Clear();
            m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) =>
            m_Verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 });

        public void AddVert(UIVertex v) => m_Verts.Add(v);

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = m_Verts[i];

        /// <summary>One vertex per triangle corner, in triangle order.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }

        /// <summary>Adds the vertices of a triangle stream, each three making one triangle.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int start = m_Verts.Count;
            m_Verts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) m_Indices.Add(start + i);
        }
    }

    /// <summary>A component that changes its graphic's vertices whenever the graphic rebuilds its mesh.</summary>
    [RequireComponent(typeof(Graphic))]
    public abstract class BaseMeshEffect : MonoBehaviour
    {
        private Graphic m_Graphic;

        protected Graphic graphic => m_Graphic ? m_Graphic : m_Graphic = GetComponent<Graphic>();

        public abstract void ModifyMesh(VertexHelper vh);
    }
}

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector4 uv0;
    }

    public static class RectTransformUtility
    {
        /// <summary>Where a screen point lands on the rect's plane, in the rect's local space. A null camera is a screen-space overlay canvas, whose world units are screen pixels.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Ray ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            if (!plane.Raycast(ray, out float enter)) return false;
            localPoint = rect.InverseTransformPoint(ray.GetPoint(enter));
            return true;
        }
    }
}
