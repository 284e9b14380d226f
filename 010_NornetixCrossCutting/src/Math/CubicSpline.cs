/*
 * Builds a natural cubic spline through the given points and evaluates it, including its maximum
 * and minimum over an interval. Build solves for the second derivatives at the knots and stores
 * one SplineTuple per point. Interpolate, Max and Min find the segment for an x with a shared
 * binary search, and they return NaN until Build has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nornetix.CrossCutting.Math;

public class CubicSpline : ISpline
{
    /// <summary>
    /// Cubic for the segment that ends at knot x, in powers of the offset from that knot: a, b, c
    /// and d are the value and the first three derivatives there.
    /// </summary>
    private struct SplineTuple
    {
        public float a, b, c, d, x;

        public readonly float Calc(float x)
        {
            float dx = x - this.x;
            return a + (b + (c / 2 + d * dx / 6) * dx) * dx;
        }
    }

    private SplineTuple[]? _splines;

    /// <summary>
    /// Needs at least two points with strictly increasing X. Example: (0,0),(1,1),(2,0) gives
    /// alpha[1] = -1/4 and beta[1] = -3, so c[1] = -3, then d[2] = 3 and b[2] = -1.5, and tuple 2
    /// evaluated at x = 1 returns 1.
    /// </summary>
    public void Build(PointF[] points)
    {
        _splines = new SplineTuple[points.Length];
        for (int i = 0; i < points.Length; ++i)
        {
            _splines[i].x = points[i].X;
            _splines[i].a = points[i].Y;
        }
        _splines[0].c = _splines[points.Length - 1].c = 0.0f;

        // Thomas forward sweep on the tridiagonal system: each row yields c[i] = alpha[i]·c[i+1] +
        // beta[i], which the loop below solves backwards from the zero end value.
        var alpha = new float[points.Length - 1];
        var beta = new float[points.Length - 1];
        alpha[0] = beta[0] = 0.0f;
        for (int i = 1; i < points.Length - 1; ++i)
        {
            float hi = points[i].X - points[i - 1].X;
            float hi1 = points[i + 1].X - points[i].X;
            float fa = hi;
            float fb = 2.0f * (hi + hi1);
            float fc = hi1;
            float fd = 6.0f * ((points[i + 1].Y - points[i].Y) / hi1 - (points[i].Y - points[i - 1].Y) / hi);
            float fm = fa * alpha[i - 1] + fb;
            alpha[i] = -fc / fm;
            beta[i] = (fd - fa * beta[i - 1]) / fm;
        }
        for (int i = points.Length - 2; i > 0; --i)
        {
            _splines[i].c = alpha[i] * _splines[i + 1].c + beta[i];
        }
        for (int i = points.Length - 1; i > 0; --i)
        {
            float hi = points[i].X - points[i - 1].X;
            _splines[i].d = (_splines[i].c - _splines[i - 1].c) / hi;
            _splines[i].b = hi * (2.0f * _splines[i].c + _splines[i - 1].c) / 6.0f + (points[i].Y - points[i - 1].Y) / hi;
        }
    }

    public float Interpolate(float x)
    {
        if (_splines == null)
        {
            return float.NaN;
        }
        var info = GetInfo(x);
        return info.Calc(x);
    }

    public float Max(float x1, float x2)
    {
        if (_splines == null)
        {
            return float.NaN;
        }
        return GetKeyPoints(System.Math.Min(x1, x2), System.Math.Max(x1, x2)).Max();
    }

    public float Min(float x1, float x2)
    {
        if (_splines == null)
        {
            return float.NaN;
        }
        return GetKeyPoints(System.Math.Min(x1, x2), System.Math.Max(x1, x2)).Min();
    }

    public float Xmin => _splines!.Min((s) => s.x);
    public float Xmax => _splines!.Max((s) => s.x);

    /// <summary>
    /// Returns the first knot at or above x, keeping X[l] &lt; x &lt;= X[h] during the search. Left
    /// of the first knot it returns 0, and tuple 0 has zero b, c and d, so the value there stays
    /// points[0].Y.
    /// </summary>
    private int GetInfoIndex(float x)
    {
        int n = _splines!.Length;
        if (x <= _splines[0].x)
        {
            return 0;
        }
        if (x >= _splines[n - 1].x)
        {
            return n - 1;
        }
        int l = 0, h = n - 1;
        while (l + 1 < h)
        {
            int m = l + (h - l) / 2;
            if (x <= _splines[m].x)
            {
                h = m;
            }
            else
            {
                l = m;
            }
        }
        return h;
    }

    private SplineTuple GetInfo(float x)
    {
        return _splines![GetInfoIndex(x)];
    }

    private List<float> GetKeyPoints(float x1, float x2)
    {
        int i1 = GetInfoIndex(x1);
        int i2 = GetInfoIndex(x2);
        var result = new List<float>();
        float xmin = x1;
        for (int i = i1; i <= i2; ++i)
        {
            // Each segment is clipped to start at the previous knot, or at x1 for the first, and
            // to end at its own knot, or at x2 for the last.
            result.AddRange(GetKeyPoints(_splines![i], xmin, x2 > _splines[i].x && i != i2 ? _splines[i].x : x2));
            xmin = _splines[i].x;
        }
        return result;
    }

    /// <summary>
    /// Extremes lie at the ends or where b + c·dx + d·dx²/2 is zero, and d is that quadratic's
    /// discriminant. A zero third derivative makes the roots infinite or NaN, and both fail the
    /// range checks.
    /// </summary>
    private List<float> GetKeyPoints(SplineTuple s, float x1, float x2)
    {
        float d = s.c * s.c - 2 * s.d * s.b;
        var result = new List<float>
        {
            s.Calc(x1),
            s.Calc(x2)
        };
        if (d >= 0)
        {
            float sd = (float)System.Math.Sqrt(d);
            var kx1 = s.x + (-s.c + sd) / s.d;
            var kx2 = s.x + (-s.c - sd) / s.d;
            if (x1 <= kx1 && kx1 <= x2)
            {
                result.Add(s.Calc(kx1));
            }
            if (x1 <= kx2 && kx2 <= x2)
            {
                result.Add(s.Calc(kx2));
            }
        }
        return result;
    }
}
