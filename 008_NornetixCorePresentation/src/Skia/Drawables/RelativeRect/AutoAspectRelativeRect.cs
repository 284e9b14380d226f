/*
 * Lets AutoAspect choose between fill and fit, builds the matching calculator, and copies its
 * frame and scales.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;

public class AutoAspectRelativeRect : IRelativeRect
{
    public AutoAspectRelativeRect(SKRect viewFrame, SKBitmap innerFrame) : this(viewFrame, innerFrame.Width, innerFrame.Height) { }
    
    public AutoAspectRelativeRect(SKRect viewFrame, float innerWidth, float innerHeight)
    {
        Aspect aspect = new AutoAspect(viewFrame, innerWidth, innerHeight).Value;
        // AutoAspect as shown yields only AspectFill or AspectFit, so the Fill branch is not taken
        // from here. An unlisted Aspect value throws ArgumentOutOfRangeException.
        IRelativeRect relativeRect = aspect switch
        {
            Aspect.AspectFit => new AspectFitRelativeRect(viewFrame, innerWidth, innerHeight),
            Aspect.AspectFill => new AspectFillRelativeRect(viewFrame, innerWidth, innerHeight),
            Aspect.Fill => new FillRelativeRect(viewFrame, innerWidth, innerHeight),
            _ => throw new ArgumentOutOfRangeException()
        };

        Frame = relativeRect.Frame;
        ScaleX = relativeRect.ScaleX;
        ScaleY = relativeRect.ScaleY;
    }

    public SKRect Frame { get; }
    public float ScaleX { get; }
    public float ScaleY { get; }
}
