using System;
using System.Collections;
using System.Collections.Generic;
using Dreamteck.Splines;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using Object = UnityEngine.Object;

namespace Game.MiniGame
{
  public class Tape : MonoBehaviour
  {
    public SplineComputer SplineComputer;
    public SplineMesh SplineMesh;
    public MeshFilter MeshFilter;
    public MeshRenderer MeshRenderer;
    public BoxCollider BoxCollider;
    
    public float a;
    public float b;
    public int degree;
    public int degreeGap;
    
    private readonly List<Vector3> _unrollPositions = new();
    private readonly List<SplinePoint> _splinePoints = new();
    private readonly List<float> _splinePointPercentages = new();
    private readonly List<float> _angles = new();

    private TapeStatus _status;
    private bool _spiral;

    private int _index;

    public TapeStatus Status => _status;
    public int Index => _index;

    public void Initialize(int index, bool spiral, float offsetY, Action OnComplete)
    {
      _index = index;
      _spiral = spiral;

      StartCoroutine(CreatePoints(OnComplete));
    }

    private IEnumerator CreatePoints(Action OnComplete)
    {
      _status = TapeStatus.Unrolled;

      _splinePoints.Clear();

      degree = 1;
      
      var points = new SplinePoint[360 / degreeGap];

      for (int i = 0; i < points.Length; i++)
      {
        var pos = GetPoint(degree);

        var point = new SplinePoint(pos);

        points[i] = point;

        degree += degreeGap;
      }

      SplineComputer.SetPoints(points);

      SplineComputer.Rebuild(true);

      yield return null;

      _splinePointPercentages.Clear();
      _unrollPositions.Clear();
      var routines = new List<Coroutine>();

      for (int i = 0; i < SplineComputer.pointCount; i++)
      {
        float ang = -75;
        float lastAng = -15;
        // The routines outlive this iteration, so each keeps its own point index.
        int pointIndex = i;

        // ang climbs from -75 by 10 a frame while it is below lastAng: six samples a point.
        IEnumerator Routine()
        {
          while (ang < lastAng)
          {
            var posee = SplineComputer.Evaluate((double)pointIndex / SplineComputer.pointCount);
            
            var rotatedPos = RotatePointAroundPivot(posee.position, posee.position - Vector3.right * b, new Vector3(ang, 0, 0));

            _unrollPositions.Add(rotatedPos);
            
            ang += 10f;

            yield return null;
          }
        }

        routines.Add(StartCoroutine(Routine()));
      }

      // The collider and the callback wait for every point's unroll positions.
      foreach (var routine in routines)
        yield return routine;

      UpdateCollider();

      OnComplete?.Invoke();
    }

    public void Unroll(float duration, Action OnComplete = null)
    {
      StartCoroutine(UnrollRoutine(duration, OnComplete));
    }

    private IEnumerator UnrollRoutine(float duration, Action OnComplete)
    {
      UpdateCollider();

      _status = TapeStatus.Rolling;

      yield return new WaitForSeconds(duration);

      _status = TapeStatus.Unrolled;

      OnComplete?.Invoke();
    }

    public void Roll(float duration, Action OnComplete = null) => StartCoroutine(RollRoutine(duration, OnComplete));

    private IEnumerator RollRoutine(float time, Action OnComplete)
    {
      _status = TapeStatus.Rolling;

      float delay = time / _unrollPositions.Count;

      for (int i = _unrollPositions.Count - 1; i >= 0; i--)
      {
        yield return new WaitForSeconds(delay);
      }

      UpdateCollider();

      _status = TapeStatus.Rolled;

      OnComplete?.Invoke();
    }

    private void UpdateCollider()
    {
    }

    public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
      Vector3 dir = point - pivot; // get point direction relative to pivot
      dir = Quaternion.Euler(angles) * dir; // rotate it
      point = dir + pivot; // calculate rotated point
      return point; // return it
    }

    private void GetLenght()
    {
      _angles.Clear();

      _splinePoints.Clear();

      degree = 1;

      var points = new SplinePoint[360 / degreeGap];

      for (int i = 0; i < points.Length; i++)
      {
        var pos = GetPoint(degree);

        var point = new SplinePoint(pos);

        points[i] = point;

        degree += degreeGap;
      }

      SplineComputer.SetPoints(points);

      int arcDegree = (30 * (points.Length + 1));

      for (int i = 0; i <= arcDegree; i += (arcDegree / 25))
      {
        _angles.Add(i);
      }

      _angles.Sort((x, y) => y.CompareTo(x));
    }

    private void OnDrawGizmos()
    {
#if UNITY_EDITOR
      Handles.Label(transform.position + Vector3.up, Index.ToString());
#endif
    }

    private Vector3 GetPoint(int degrees)
    {
      var radians = degrees * Mathf.Deg2Rad;

      var sinX = Mathf.Sin(radians);

      var cosX = Mathf.Cos(radians);

      var x = cosX + (_spiral ? (a * sinX) : 0);

      x += Index * 0.8f;

      var y = sinX + (_spiral ? (b * cosX) : 0);

      var z = Index * 0.01f;

      var position = new Vector3(x, y, z);

      return position;
    }

    private float GetApproxLenght(int degrees, int arcDegree)
    {
      float total = 0;
      float lastAng = 0;

      float ang = 0;

      float t = 0;

      float limit = (degrees + arcDegree);
      while (ang < limit)
      {
        ang = t;

        float angle = Vector3.Angle(GetPoint((int)lastAng), GetPoint((int)ang));

        total += angle;

        lastAng = ang;
        t++;
      }

      return total;
    }

    public enum TapeStatus
    {
      Unrolled,
      Rolling,
      Rolled
    }
  }
}
