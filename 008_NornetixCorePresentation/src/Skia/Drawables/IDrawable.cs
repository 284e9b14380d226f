namespace Nornetix.Core.Presentation.Skia.Drawables;

/// <summary>
/// Marker for anything a DrawableCollection holds; it draws through IDrawOnCanvas or IDrawOnSurface.
/// </summary>
public interface IDrawable
{
}
