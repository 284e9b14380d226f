/*
 * Interpolates linearly between points and clamps to the end values outside them, and finds the
 * maximum or minimum of that polyline over an interval. Build keeps the caller's array itself, so
 * later changes to it change the results, and the binary search assumes X ascends.
 */
using System;
using System.Linq;

namespace Nornetix.CrossCutting.Math;

public class LinearSpline : ISpline
{
    private PointF[]? _points;

    public void Build(PointF[] points)
    {
        _points = points;
    }

    /// <summary>
    /// Example: with points (0,0) and (2,4), x = 1 gives (1/2)·4 + 0 = 2.
    /// </summary>
    public float Interpolate(float x)
    {
        if (_points == null || _points.Length < 1)
        {
            return float.NaN;
        }
        int top = _points.Length;
        if (x <= _points[0].X)
        {
            return _points[0].Y;
        }
        if (x >= _points[top - 1].X)
        {
            return _points[top - 1].Y;
        }
        // The search keeps X[bot] < x <= X[top], so the final pair brackets x.
        top = top - 1;
        int bot = 0, mid = 0;
        while (bot + 1 < top)
        {
            mid = bot + (top - bot) / 2;
            if (x <= _points[mid].X)
            {
                top = mid;
            }
            else
            {
                bot = mid;
            }
        }
        if (bot == top)
        {
            return _points[top].Y;
        }
        return ((x - _points[bot].X) / (_points[top].X - _points[bot].X)) * (_points[top].Y - _points[bot].Y) + _points[bot].Y;
    }

    /// <summary>
    /// A polyline's extremes lie at its knots or at the interval ends, so only those X values,
    /// deduplicated by Union, are evaluated; Min works the same way.
    /// </summary>
    public float Max(float x1, float x2)
    {
        var xmin = System.Math.Min(x1, x2);
        var xmax = System.Math.Max(x1, x2);
        var items = _points!.Where(p => xmin <= p.X && p.X <= xmax).Select(p => p.X).Union([x1, x2]).OrderBy(x => x).Select(x => Interpolate(x));
        return items.Max();
    }

    public float Min(float x1, float x2)
    {
        var xmin = System.Math.Min(x1, x2);
        var xmax = System.Math.Max(x1, x2);
        var items = _points!.Where(p => xmin <= p.X && p.X <= xmax).Select(p => p.X).Union([x1, x2]).OrderBy(x => x).Select(x => Interpolate(x));
        return items.Min();
    }

    public float Xmin => _points!.Min(p => p.X);

    public float Xmax => _points!.Max(p => p.X);
}
