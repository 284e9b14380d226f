/*
 * Picks AspectFill when the width-to-height ratios of the view and the inner size are close, and
 * AspectFit otherwise.
 */
using SkiaSharp;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;

public class AutoAspect: IScalar<Aspect>
{
    public AutoAspect(SKRect viewFrame, SKBitmap innerFrame) : this(viewFrame, innerFrame.Width, innerFrame.Height) { }
    
    public AutoAspect(SKRect viewFrame, float innerWidth, float innerHeight)
    {
        float viewWidth = innerWidth;
        float viewHeight = innerHeight;

        float vw = System.Math.Abs(viewFrame.Width / viewFrame.Height);
        float iw = System.Math.Abs(viewWidth / viewHeight);
        
        // For example, view 200x100 (ratio 2.0) and inner 160x90 (about 1.78) differ by about
        // 0.22, which gives AspectFill. An inner 100x100 (ratio 1.0) gives AspectFit.
        if (System.Math.Abs(vw - iw) < 0.27)
        {
            Value = Aspect.AspectFill;
        }
        else
        {
            Value = Aspect.AspectFit;
        }
    }
    public Aspect Value { get; }
}
