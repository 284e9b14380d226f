/*
 * Derives a height by dividing a width by an aspect ratio; width 320 with ratio 16/9 gives 180.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;

namespace Nornetix.Core.Presentation.Skia.Math;

public struct HeightByWidthAndAspectRatio(IScalar<float> newWidth, IScalar<float> aspectRatio) : IScalar<float>
{
	public float Value => newWidth.Value / aspectRatio.Value;
}
