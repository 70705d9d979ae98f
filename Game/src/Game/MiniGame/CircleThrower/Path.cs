using System;
using Dreamteck.Splines;
using UnityEngine;

namespace Game.MiniGame.CircleThrower;

/// <summary>
/// A round's path: the spline a thrown ring follows and the controller that moves its aim on each
/// segment, one segment a throw.
/// </summary>
public class Path
{
    public SplineComputer computer;
    public MovingController[] Controllers;
}

/// <summary>
/// A path and the index of its segment in play.
/// </summary>
public struct PathSegment
{
    public Path Path;
    public int SegmentIndexNumber;
}

/// <summary>
/// How a segment moves the aim: the widest swing each way in degrees, whose sign also sets the way
/// a ring thrown on it spins, and the colour the ring stack takes on it.
/// </summary>
[Serializable]
public class MovingController
{
    public float RotateAngle;
    public Color? ColorValue;
}
