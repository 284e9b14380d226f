/*
 * Mutable pair holding the last handled point and the latest point of one touch, updated in place.
 */
using SkiaSharp;
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;

public class TouchHistoryRecord
{
    public SKPoint PreviousPoint { get; set; }
    public SKPoint NewPoint { get; set; }
}
