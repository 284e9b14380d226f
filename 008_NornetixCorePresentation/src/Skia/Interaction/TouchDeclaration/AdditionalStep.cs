/*
 * Sends each touch event to the origin pipeline first and then to the additional one, with the
 * same id, point and action. Neither step filters what the other receives.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;

public class AdditionalStep: ITouchPipeline
{
    private readonly ITouchPipeline origin;
    private readonly ITouchPipeline additional;

    public AdditionalStep(ITouchPipeline origin, ITouchPipeline additional)
    {
        this.origin = origin;
        this.additional = additional;
    }

    public void Process(long id, SKPoint point, TouchActionType actionType)
    {
        origin.Process(id, point, actionType);
        additional.Process(id, point, actionType);
    }
}
