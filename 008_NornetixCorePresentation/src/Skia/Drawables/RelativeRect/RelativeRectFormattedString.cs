/*
 * Builds text showing a relative rect's frame, formatted with the ToFormattedString extension, and
 * its two scale factors. The text is built each time ToString is called.
 */
using Nornetix.Core.Presentation.Extensions;

namespace Nornetix.Core.Presentation.Skia.Drawables.RelativeRect;

public class RelativeRectFormattedString
{
    private readonly IRelativeRect rect;

    public RelativeRectFormattedString(IRelativeRect rect)
    {
        this.rect = rect;
    }

    public override string ToString()
    {
        return $"Rect: {rect.Frame.ToFormattedString()}, Scale: [{rect.ScaleX};{rect.ScaleY}]";
    }
}
