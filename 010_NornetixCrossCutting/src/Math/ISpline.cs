/*
 * Contract for a curve that Build makes from sample points, which is then evaluated at x and asked
 * for its largest and smallest values between two x values.
 */
namespace Nornetix.CrossCutting.Math;

public interface ISpline
{
    void Build(PointF[] points);
    
    float Interpolate(float x);

    float Xmin { get; }
    float Xmax { get; }
    
    float Max(float x1, float x2);
    
    float Min(float x1, float x2);
}
