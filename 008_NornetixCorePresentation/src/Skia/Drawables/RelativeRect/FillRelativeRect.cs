/*
 * Stretches the inner size to the exact view frame, so the frame is the view itself and each axis
 * gets its own scale. For example, view 200x100 over inner 100x100 gives 2 and 1.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;

public class FillRelativeRect : IRelativeRect
{
    public FillRelativeRect(SKRect viewFrame, SKBitmap innerFrame) : this(viewFrame, innerFrame.Width, innerFrame.Height) { }
    
    public FillRelativeRect(SKRect viewFrame, float innerWidth, float innerHeight)
    {
        
        Frame = viewFrame;
        ScaleX = viewFrame.Width / innerWidth;
        ScaleY = viewFrame.Height / innerHeight;
    }
    
    public SKRect Frame { get; }
    public float ScaleX { get; }
    public float ScaleY { get; }
}
