/*
 * Declares two parameterless, void-returning handler delegates in the spline namespace.
 */
using ThirdParty;

namespace Dreamteck.Splines
{
    public delegate void EmptySplineHandler();
    public delegate void SplineReachHandler();
}
