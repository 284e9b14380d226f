/*
 * Adds a read-only SkiaSharp matrix to the partial ITransformation interface.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Interaction.Transformations
{
    public partial interface ITransformation
    {
        SKMatrix Matrix { get; }
    }
}
