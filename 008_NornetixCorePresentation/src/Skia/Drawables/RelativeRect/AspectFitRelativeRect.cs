/*
 * Scales an inner size by one uniform factor so it fits entirely inside the view frame, centred.
 * When the aspect ratios differ, empty bands are left on one axis.
 */
using SkiaSharp;

namespace Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;

public class AspectFitRelativeRect : IRelativeRect
{
    public AspectFitRelativeRect(SKRect viewFrame, SKBitmap innerFrame) : this(viewFrame, innerFrame.Width, innerFrame.Height) { }
    
    public AspectFitRelativeRect(SKRect viewFrame, float innerWidth, float innerHeight)
    {
        float viewWidth = innerWidth;
        float viewHeight = innerHeight;
        float ratioX = viewFrame.Width / viewWidth;
        float ratioY = viewFrame.Height / viewHeight;
        // The smaller ratio keeps both axes inside. For example, view 0,0,200,100 with inner
        // 100x100 gives ratios 2 and 1, so the scale is 1 and the frame is (50,0,150,100), leaving
        // 50 blank on each side.
        ratioX = ratioY = System.Math.Min(ratioX, ratioY);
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
