/*
 * Turns a pipeline into an interactive object. Each touch location is converted by RelativePoint
 * against the parent drawable, and the id, converted point and action then go to the pipeline.
 * This is where OnTouch events enter the ITouchPipeline chain.
 */
using SkiaSharp;
using Nornetix.Core.Presentation.Skia.Assistances;
using Nornetix.Core.Presentation.Skia.Drawables;

namespace Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;

public class ConvertToRelative: IInteractive
{
    private readonly Drawable parent;
    private readonly ITouchPipeline pipeline;

    public ConvertToRelative(Drawable parent, ITouchPipeline pipeline)
    {
        this.parent = parent;
        this.pipeline = pipeline;
    }
    
    public void OnTouch(TouchActionEventArgs args)
    {
        TouchActionType action = args.Type;
        long id = args.Id;
        SKPoint relativePoint = new RelativePoint(parent, args.Location).Relative;
        
        pipeline.Process(id, relativePoint, action);
    }
}
