/*
 * Groups the layout and text styling enums: horizontal and vertical alignment, font family,
 * weight, text alignment, and how item content is sized.
 */
namespace Nornetix.Core.Presentation.Common.Styles
{
    /// <summary>
    /// Describes how view should be placed inside its parent
    /// </summary>
    public enum Alignment
    {
        Left,
        Center,
        Right,
        Stretch,
        LeadingToTrailing,
        RightVertical
    }

    public enum FontFamily
    {
        Arial,
        InterBlack
    }

    public enum Weight
    {
        Light,
        Bold
    }

    /// <summary>
    /// Center and Stretch also appear in Alignment, but the two enums are separate types, so
    /// converting between them needs an explicit mapping.
    /// </summary>
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch
    }

    public enum TextAlignment
    {
        Left, Center
    }

    public enum ItemContentMode
    {
        WrapContent,
        FillParent
    }
}
