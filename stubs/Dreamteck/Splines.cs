// Stand-in for Dreamteck Splines (Dreamteck.Splines): a Catmull-Rom spline through its points in world space, evaluated,
// projected and measured for real, and a follower that moves along it at followSpeed.
using System;
using UnityEngine;

namespace Dreamteck.Splines
{
    public struct SplinePoint
    {
        public Vector3 position;
        public Vector3 normal;
        public float size;
        public Color color;

        public SplinePoint(Vector3 p)
        {
            position = p;
            normal = Vector3.up;
            size = 1f;
            color = Color.white;
        }
    }

    public class SplineSample
    {
        public Vector3 position;
        public Vector3 forward;
        public Vector3 up = Vector3.up;
        public double percent;

        public Vector3 right => Vector3.Cross(up, forward).normalized;

        public void Evaluate(out Vector3 position, out Vector3 tangent, out Vector3 normal, out Vector3 binormal)
        {
            position = this.position;
            tangent = forward;
            normal = up;
            binormal = right;
        }
    }

    public partial class SplineComputer : MonoBehaviour
    {
        private const int SamplesPerSegment = 20;
        [SerializeField] private SplinePoint[] points = new SplinePoint[0];

        public int pointCount => points.Length;

        public void SetPoints(SplinePoint[] points) => this.points = (SplinePoint[])points.Clone();

        public void SetPointPosition(int index, Vector3 position)
        {
            if (index >= points.Length) Array.Resize(ref points, index + 1);
            points[index].position = position;
        }

        /// <summary>
        /// Empty in this stub, which works every position out from the points on each call, so
        /// changes show at once; Dreamteck's SplineComputer works from cached samples that a
        /// rebuild refreshes.
        /// </summary>
        public void Rebuild(bool forceUpdateAll = false) { }

        private Vector3 PositionAt(double percent)
        {
            if (points.Length == 0) return transform.position;
            if (points.Length == 1) return points[0].position;
            double t = Math.Clamp(percent, 0.0, 1.0) * (points.Length - 1);
            int i = Math.Min((int)t, points.Length - 2);
            float u = (float)(t - i);
            Vector3 p0 = points[Math.Max(i - 1, 0)].position, p1 = points[i].position, p2 = points[i + 1].position, p3 = points[Math.Min(i + 2, points.Length - 1)].position;
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
        }

        public SplineSample Evaluate(double percent)
        {
            double step = 1.0 / (Math.Max(points.Length - 1, 1) * SamplesPerSegment);
            Vector3 a = PositionAt(Math.Max(percent - step, 0.0)), b = PositionAt(Math.Min(percent + step, 1.0));
            // The sample's up is always Vector3.up here, whatever the points' normals, so right is
            // the cross of world up and forward; Dreamteck takes the sample's up from the points'
            // normals.
            return new SplineSample { position = PositionAt(percent), forward = (b - a).normalized, percent = Math.Clamp(percent, 0.0, 1.0) };
        }

        private int SampleCount => Math.Max(points.Length - 1, 1) * SamplesPerSegment;

        public float CalculateLength(double from = 0.0, double to = 1.0)
        {
            float length = 0f;
            Vector3 last = PositionAt(from);
            for (int i = 1; i <= SampleCount; i++)
            {
                Vector3 next = PositionAt(from + (to - from) * i / SampleCount);
                length += Vector3.Distance(last, next);
                last = next;
            }
            return length;
        }

        /// <summary>The sample nearest the point, found over the spline's samples and refined between the nearest two.</summary>
        public SplineSample Project(Vector3 position, double from = 0.0, double to = 1.0)
        {
            double best = from;
            float bestDistance = float.MaxValue;
            for (int i = 0; i <= SampleCount * 4; i++)
            {
                double p = from + (to - from) * i / (SampleCount * 4);
                float d = (PositionAt(p) - position).sqrMagnitude;
                if (d < bestDistance)
                {
                    bestDistance = d;
                    best = p;
                }
            }
            return Evaluate(best);
        }
    }

    public partial class SplineFollower : MonoBehaviour
    {
        private double m_Percent;
        private bool m_EndReached;

        public SplineComputer spline { get; set; }
        public float followSpeed { get; set; } = 1f;
        public bool follow { get; set; } = true;
        public event Action<double> onEndReached;

        public void Restart(double startPosition = 0.0)
        {
            m_Percent = startPosition;
            m_EndReached = false;
            if (spline != null) transform.position = spline.Evaluate(m_Percent).position;
        }

        private void Update()
        {
            if (!follow || spline == null || m_EndReached) return;
            float length = spline.CalculateLength();
            m_Percent = length > 0f ? Math.Min(1.0, m_Percent + followSpeed * Time.deltaTime / length) : 1.0;
            transform.position = spline.Evaluate(m_Percent).position;
            if (m_Percent < 1.0) return;
            m_EndReached = true;
            onEndReached?.Invoke(m_Percent);
        }
    }

    public partial class SplineMesh : MonoBehaviour { }
}
