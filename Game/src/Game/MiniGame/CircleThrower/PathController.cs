using System;
using Dreamteck.Splines;
using UnityEngine;

namespace Game.MiniGame.CircleThrower;

public class PathController : MonoBehaviour
{
    public Transform StartPoint;
    public Transform EndPoint;
    public SplineComputer Spline;
    public SplineMesh SplineMesh;
    public MeshRenderer MeshRenderer;
    /// <summary>
    /// The ways the aim can move; each segment of a round's path takes one at random.
    /// </summary>
    public MovingController[] MovingControllers;

    /// <summary>
    /// The round's path and the segment the next throw follows.
    /// </summary>
    public PathSegment CurrentPath { get; private set; }

    private Vector3 middleNormalizedPos = new(0.7f, 0.1f, 0.6f);
    private Vector3 _aim;
    private float _swingTime;
    private bool _isMoving;

    private void Awake()
    {
        // The middle offset takes half the end point's local x distance, while y and z keep the
        // field defaults. For example, EndPoint at local x -3 gives x 1.5.
        middleNormalizedPos = new Vector3(Mathf.Abs(EndPoint.localPosition.x) / 2, middleNormalizedPos.y,
            middleNormalizedPos.z);
        _aim = EndPoint.position - StartPoint.position;
    }

    private void Update()
    {
        // While moving, the end point swings about the start, RotateAngle degrees each way.
        if (_isMoving)
        {
            _swingTime += Time.deltaTime;
            EndPoint.position = StartPoint.position +
                                Quaternion.AngleAxis(GetMovingController().RotateAngle * Mathf.Sin(_swingTime), Vector3.forward) * _aim;
        }

        // Recomputed every frame so the path keeps following both ends as they move.
        SetPositions(StartPoint.position, EndPoint.position);
    }

    private void SetPositions(Vector3 startPoint, Vector3 endPoint)
    {
        Spline.SetPointPosition(0, StartPoint.position);
        Spline.SetPointPosition(1, GetMiddlePosition(startPoint, endPoint));
        Spline.SetPointPosition(2, EndPoint.position);
    }

    private Vector3 GetMiddlePosition(Vector3 startPoint, Vector3 endPoint)
    {
        // Midpoint of the two ends plus a fixed offset, so the curve always bows the same way.
        return (startPoint + endPoint) / 2 + middleNormalizedPos;
    }

    /// <summary>
    /// Builds a path of count segments, each moved by a random MovingController, and starts the
    /// first one from the end point's starting place, where a round played again puts it back.
    /// </summary>
    public void Initialize(int count)
    {
        var controllers = new MovingController[count];
        for (var i = 0; i < count; i++)
        {
            controllers[i] = MovingControllers[UnityEngine.Random.Range(0, MovingControllers.Length)];
        }

        CurrentPath = new PathSegment { Path = new Path { computer = Spline, Controllers = controllers }, SegmentIndexNumber = 0 };
        EndPoint.position = StartPoint.position + _aim;
        _swingTime = 0f;
        _isMoving = true;
    }

    public Vector3 GetMiddlePos()
    {
        return GetMiddlePosition(StartPoint.position, EndPoint.position);
    }

    public MovingController GetMovingController()
    {
        return CurrentPath.Path.Controllers[CurrentPath.SegmentIndexNumber];
    }

    public void StopMoving()
    {
        _isMoving = false;
    }

    /// <summary>
    /// A hit moves on to the next segment (the last one stays); a miss keeps the segment. The aim
    /// then moves again and onComplete runs.
    /// </summary>
    public void NextPath(bool success, Action onComplete)
    {
        if (success && CurrentPath.SegmentIndexNumber < CurrentPath.Path.Controllers.Length - 1)
        {
            CurrentPath = new PathSegment { Path = CurrentPath.Path, SegmentIndexNumber = CurrentPath.SegmentIndexNumber + 1 };
        }

        _isMoving = true;
        onComplete?.Invoke();
    }

    public void SetPathVisibility(bool show)
    {
        MeshRenderer.enabled = show;
    }
}
