/*
 * Processes one touch, given by its id, point and action type.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration
{
    public interface ITouchPipeline
    {
        void Process(long id, SKPoint point, TouchActionType actionType);
    }
}
