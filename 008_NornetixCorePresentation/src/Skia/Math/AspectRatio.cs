/*
 * Exposes width divided by height, recomputed on each read; 16 by 9 gives about 1.78.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Skia.Math;

public struct AspectRatio(float width, float height) : IScalar<float>
{
	public float Value => width / height;
}
