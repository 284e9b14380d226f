/*
 * Fluent wrappers that build a pipeline from the innermost handler outward, since each call wraps
 * its receiver. In touch.ProcessOnlyWhen(c).MaintainHistory(), events pass through history first,
 * then the condition, then touch. ConvertToRelative ends the chain as an IInteractive that
 * receives OnTouch events.
 */
using Nornetix.Core.Presentation.Skia.Drawables;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Interaction.TouchDeclaration;

public static class TouchPipelineExtensions
{
    public static ConvertToRelative ConvertToRelative(this ITouchPipeline pipeline, Drawable parent)
    {
        return new ConvertToRelative(parent, pipeline);
    }
    
    public static ProcessOnlyWhen ProcessOnlyWhen(this ITouchPipeline touch, Func<SKPoint, bool> condition)
    {
        return new ProcessOnlyWhen(condition, touch);
    }
    
    public static MaintainHistory MaintainHistory(this ITouchPipeline pipeline)
    {
        return new MaintainHistory(pipeline);
    }

    public static InvalidateOnEachStep InvalidateOnEachStep(this ITouchPipeline pipeline, IInvalidatable invalidatable)
    {
        return new InvalidateOnEachStep(invalidatable, pipeline);
    }

    public static Project Project(this ITouchPipeline pipeline, Func<SKPoint, SKPoint> project)
    {
        return new Project(project, pipeline);
    }

    public static InvalidateOnMove InvalidateOnMove(this ITouchPipeline pipeline, IInvalidatable invalidatable)
    {
        return new InvalidateOnMove(invalidatable, pipeline);
    }

    /// <summary>
    /// Runs the receiver first, then a new TouchPipeline built from the given callbacks, for the
    /// same event.
    /// </summary>
    public static AdditionalStep AndWhen(this ITouchPipeline pipeline,
        Action<SKPoint>? pressed = null, 
        Action<SKPoint>? moved = null, 
        Action<SKPoint>? released = null, 
        Action<SKPoint>? cancelled = null)
    {
        return new AdditionalStep(pipeline, new TouchPipeline(pressed, moved, released, cancelled));
    }
}
