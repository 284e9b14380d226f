/*
 * Exposes the touch pipeline through which this object processes touches.
 */
using Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;

namespace Nornetix.Core.Presentation.Skia.Assistances
{
    public interface IManipulatable
    {
        ITouchPipeline OnTouch { get; }
    }
}
