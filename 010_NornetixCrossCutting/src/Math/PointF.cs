namespace Nornetix.CrossCutting.Math;

/// <summary>
/// Mutable pair of float coordinates, used as the sample points passed to ISpline.Build.
/// </summary>
public struct PointF {
    public float X;
    public float Y;
}
