/*
 * Copies canvas size, width and height from a context onto the target, then returns that target
 * for chaining.
 */
namespace Nornetix.Core.Presentation.Skia.Drawables;

public static class DrawableContextExtensions
{
    public static T ReadContext<T>(this T self, IDrawableContext context)
        where T : IDrawableContext
    {
        self.CanvasSize = context.CanvasSize;
        self.Height = context.Height;
        self.Width = context.Width;
        return self;
    }
}
