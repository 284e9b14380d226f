/*
 * Defines a view style that pairs a content label style with a placeholder form-item style, along
 * with static presets that differ in font size, text colours, background and border. Each preset
 * is built once by a static get-only property initializer, so every read returns the same
 * instance. Because the properties have public setters, changing a preset in place changes it for
 * every caller, while a record `with` expression gives a separate shallow copy.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public record LabelWithPlaceholderStyle : ViewStyle
{
    public FormItemStyle Placeholder { get; set; } = new();

    public LabelStyle Content { get; set; } = new();

    public static LabelWithPlaceholderStyle Default { get; } = new LabelWithPlaceholderStyle
    {
        Content = new LabelStyle
        {
            FontSize = 15,
            TextColor = Color.FromHexString("#333333")
        },
        BackgroundColor = Color.FromHexString("#EFEFF4"),
        Placeholder = FormItemStyle.OptionalInput
    };

    public static LabelWithPlaceholderStyle Message { get; } = new LabelWithPlaceholderStyle
    {
        Content = new LabelStyle
        {
            FontSize = 15,
            TextColor = Color.FromHexString("#333333")
        },
        BackgroundColor = ColorGuide.Clear,
        Placeholder = new FormItemStyle
        {
            Title = new LabelStyle
            {
                FontSize = 15,
                TextColor = Color.FromHexString("#999999"),
                Weight = Weight.Light
            }
        }
    };

    /// <summary>
    /// Date drops the background colour for a border of width 1, and so do Question and
    /// CardQuestion. The placeholder's Title = { ... } assigns into the Title object the new
    /// FormItemStyle already holds, so it relies on that object being non-null.
    /// </summary>
    public static LabelWithPlaceholderStyle Date { get; } = new LabelWithPlaceholderStyle
    {
        Content = new LabelStyle
        {
            FontSize = 15,
            TextColor = Color.FromHexString("#333333")
        },
        Placeholder = new FormItemStyle
        {
            Title = { FontSize = 15, TextColor = Color.FromHexString("#333333") }
        },
        BorderColor = Color.FromHexString("#EFEFF4"),
        BorderWidth = 1
    };


    /// <summary>
    /// Mixes the two form-item presets: the placeholder comes from the required-input style, and
    /// the content text from the optional-input title.
    /// </summary>
    public static LabelWithPlaceholderStyle Dropdown { get; } = new()
    {
        Placeholder = FormItemStyle.RequiredInput,
        Content = FormItemStyle.OptionalInput.Title,
        BackgroundColor = Color.FromHexString("#EFEFF4")
    };

    public static LabelWithPlaceholderStyle DropdownDisabled { get; } = new()
    {
        Placeholder = FormItemStyle.RequiredInput,
        Content = FormItemStyle.DisabledFieldTitle,
        BackgroundColor = Color.FromHexString("#EFEFF4")
    };

    public static LabelWithPlaceholderStyle Question { get; } = new()
    {
        BorderColor = Color.FromHexString("#EFEFF4"),
        BorderWidth = 1,
        Content = new LabelStyle
        {
            TextColor = Color.FromHexString("#333333"),
            FontSize = 15
        },
        Placeholder = new FormItemStyle
        {
            Title = { TextColor = Color.FromHexString("#999999"), FontSize = 15 }
        },
    };

    /// <summary>
    /// Differs from Question only in its border colour and in content font size 18 instead of 15.
    /// </summary>
    public static LabelWithPlaceholderStyle CardQuestion { get; } = new()
    {
        BorderColor = Color.FromHexString("#D6D6D6"),
        BorderWidth = 1,
        Content = new LabelStyle
        {
            TextColor = Color.FromHexString("#333333"),
            FontSize = 18
        },
        Placeholder = new FormItemStyle
        {
            Title = { TextColor = Color.FromHexString("#999999"), FontSize = 15 }
        },
    };
}
