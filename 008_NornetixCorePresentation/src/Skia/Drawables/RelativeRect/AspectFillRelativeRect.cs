/*
 * Scales an inner size by one uniform factor so it covers the whole view frame, centred, and
 * exposes the resulting frame and scale. The frame may extend past the view on one axis.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;

public class AspectFillRelativeRect : IRelativeRect
{
    public AspectFillRelativeRect(SKRect viewFrame, SKBitmap innerFrame) : this(viewFrame, innerFrame.Width, innerFrame.Height) { }
    
    public AspectFillRelativeRect(SKRect viewFrame, float innerWidth, float innerHeight)
    {
        float viewWidth = innerWidth;
        float viewHeight = innerHeight;
        float ratioX = viewFrame.Width / viewWidth;
        float ratioY = viewFrame.Height / viewHeight;
        // The larger ratio covers both axes. For example, view 0,0,200,100 with inner 100x100
        // gives ratios 2 and 1, so the scale is 2 and the frame is (0,-50,200,150), spilling 50
        // above and 50 below.
        ratioX = ratioY = System.Math.Max(ratioX, ratioY);
        float newViewWidth = viewFrame.Width - ratioX * viewWidth;
        float newViewHeight = viewFrame.Height - ratioY * viewHeight;
        
        float xOffset = newViewWidth / 2 + viewFrame.Left;
        float yOffset = newViewHeight / 2 + viewFrame.Top;
        
        float xMax = xOffset + ratioX * viewWidth;
        float yMax = yOffset + ratioY * viewHeight;

        Frame = new SKRect(xOffset, yOffset, xMax, yMax);
        ScaleX = ratioX;
        ScaleY = ratioY;
    }
    public SKRect Frame { get; }
    public float ScaleX { get; }
    public float ScaleY { get; }
}
