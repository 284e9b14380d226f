/*
 * Describes text appearance on top of ViewStyle and provides a set of preset label styles, plus a
 * conversion into a placeholder-capable style. The presets are static get-only properties, so each
 * one is built once and every caller gets the same mutable instance; changing a property on one
 * changes it everywhere it is used. Colors come from ColorGuide, from CaseStyles, or from inline
 * hex strings parsed by either ToColor or Color.FromHexString.
 */
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

namespace Nornetix.Core.Presentation.Common.Styles;

public record LabelStyle : ViewStyle
{
    public Weight Weight { get; set; }

    public FontFamily FontFamily { get; set; }

    /// <summary>
    /// Presets that leave out FontSize, such as BlackCross and BlueCross, get this default of 13.
    /// </summary>
    public int FontSize { get; set; } = 13;

    public Color TextColor { get; set; } = Color.FromHexString("#FFFFFF");

    /// <summary>
    /// Every preset here leaves this null.
    /// </summary>
    public LabelStyle? DisableState { get; set; }

    public bool AdjustFontAutomatically { get; set; }

    /// <summary>
    /// The result does not copy this label: Content, Placeholder.Title and Placeholder.Subtitle all
    /// point to this same instance, while the background and border values are read once at call
    /// time. Later edits to this label therefore show up in the text parts but not in the outer
    /// background or border.
    /// </summary>
    public LabelWithPlaceholderStyle ToPlaceholderStyle()
    {
        return new LabelWithPlaceholderStyle
        {
            BackgroundColor = this.BackgroundColor,
            BorderWidth = this.BorderWidth,
            BorderColor = this.BorderColor,
            Content = this,
            Placeholder = new FormItemStyle()
            {
                Title = this,
                Subtitle = this
            }
        };
    }

    public static LabelStyle LoaderTitle { get; } = new LabelStyle
    {
        FontSize = 11,
        TextColor = Color.FromHexString("#333333"),
        Weight = Weight.Light
    };

    public static LabelStyle TagDark { get; } = new()
    {
        BackgroundColor = "#EFEFEF".ToColor(),
        FontSize = 11,
        TextColor = "#999999".ToColor()
    };

    public static LabelStyle TagLight { get; } = new()
    {
        BackgroundColor = "#FFFFFF".ToColor(),
        FontSize = 11,
        TextColor = "#999999".ToColor()
    };

    /// <summary>
    /// OptionIndex, OptionIndexSelected and OptionIndexVoted share weight, size and border width
    /// and differ only in border, background and text color, with SoftRed marking the selected and
    /// voted states.
    /// </summary>
    public static LabelStyle OptionIndex { get; } = new LabelStyle
    {
        BackgroundColor = ColorGuide.Clear,
        BorderColor = Color.FromHexString("#E1E1E1"),
        BorderWidth = 1,
        TextColor = Color.FromHexString("#333333"),
        Weight = Weight.Bold,
        FontSize = 13
    };

    public static LabelStyle OptionIndexSelected { get; } = new LabelStyle
    {
        BorderColor = ColorGuide.SoftRed,
        BackgroundColor = ColorGuide.SoftRed,
        BorderWidth = 1,
        TextColor = ColorGuide.White,
        Weight = Weight.Bold,
        FontSize = 13
    };

    public static LabelStyle OptionIndexVoted { get; } = new LabelStyle
    {
        BorderColor = ColorGuide.SoftRed,
        BackgroundColor = ColorGuide.Clear,
        BorderWidth = 1,
        TextColor = Color.FromHexString("#333333"),
        Weight = Weight.Bold,
        FontSize = 13
    };

    public static LabelStyle Warning { get; } = new()
    {
        FontSize = 13,
        TextColor = Color.FromHexString("#F56A67")
    };

    /// <summary>
    /// Its text color is an inline string that does not appear in ColorGuide.
    /// </summary>
    public static LabelStyle CountryCount { get; } = new()
    {
        Weight = Weight.Bold,
        FontSize = Nornetix.Core.Presentation.Common.Styles.FontSize.M,
        TextColor = ColorExtensions.ToColor("#60ab8f")
    };

    public static LabelStyle Notification { get; } = new()
    {
        FontSize = Nornetix.Core.Presentation.Common.Styles.FontSize.M,
        TextColor = ColorGuide.FairyTaleGreen
    };

    public static LabelStyle MessageEditorSectionTitle { get; } = new LabelStyle
    {
        TextColor = ColorGuide.Black,
        FontSize = 16
    };

    public static LabelStyle SharingRecord { get; } = new LabelStyle
    {
        TextColor = Color.FromHexString("#333333"),
        FontSize = 13
    };

    public static LabelStyle ShareByEmailTipAndNote { get; } = new LabelStyle
    {
        TextColor = Color.FromHexString("#999999"),
        FontSize = 13
    };

    /// <summary>
    /// Takes its color from CaseStyles.InvalidStateColor, which is read when LabelStyle's static
    /// presets are initialized.
    /// </summary>
    public static LabelStyle RequiredAsterisk { get; } = new LabelStyle
    {
        TextColor = CaseStyles.InvalidStateColor,
        Weight = Weight.Bold,
        FontSize = 15
    };

    public static LabelStyle PopupHeader { get; } = new LabelStyle
    {
        Weight = Weight.Bold,
        FontSize = 15,
        TextColor = ColorGuide.Black
    };

    public static LabelStyle BlackCross { get; } = new LabelStyle
    {
        TextColor = ColorGuide.Black
    };

    public static LabelStyle BlueCross { get; } = new LabelStyle
    {
        TextColor = ColorGuide.WhiteBlue
    };

    public static LabelStyle ResidentName { get; } = new LabelStyle
    {
        TextColor = ColorGuide.Black,
        FontSize = Nornetix.Core.Presentation.Common.Styles.FontSize.S
    };
}
