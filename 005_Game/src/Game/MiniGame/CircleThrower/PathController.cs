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

    private Vector3 middleNormalizedPos = new(0.7f, 0.1f, 0.6f);

    private void Awake()
    {
        // The middle offset takes half the end point's local x distance, while y and z keep the
        // field defaults. For example, EndPoint at local x -3 gives x 1.5.
        middleNormalizedPos = new Vector3(Mathf.Abs(EndPoint.localPosition.x) / 2, middleNormalizedPos.y,
            middleNormalizedPos.z);
    }

    private void Update()
    {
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

    public void SetPathVisibility(bool show)
    {
        MeshRenderer.enabled = show;
    }
}
