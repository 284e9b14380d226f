/*
 * Multiplies a height by an aspect ratio taken as width over height; for example, 100 and 1.5 give
 * 150. Both inputs are read again each time Value is read.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Skia.Math;

public struct WidthByHeightAndAspectRatio : IScalar<float>
{
    private readonly IScalar<float> newHeight;
    private readonly IScalar<float> aspectRatio;

    public WidthByHeightAndAspectRatio(IScalar<float> newHeight, IScalar<float> aspectRatio)
    {
        this.newHeight = newHeight;
        this.aspectRatio = aspectRatio;
    }

    public float Value => newHeight.Value * aspectRatio.Value;
}
