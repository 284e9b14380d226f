/*
 * Drawable with a visibility flag that can be read and set.
 */
namespace Nornetix.Core.Presentation.Skia.Drawables
{
    public interface IDrawableWithVisibility
    {
        bool IsVisible { get; set; }
    }
}
