/*
 * Pairs a normal and a selected style for any style type, and collects ready-made pairs for tabs,
 * segmented controls and progress bars.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

/// <summary>
/// The new() constraint lets both states start as fresh default instances, so neither is null
/// unless a caller assigns null.
/// </summary>
public record SelectableItemStyle<T>
    where T : new()
{
    public T Selected { get; set; } = new();
    public T Normal { get; set; } = new();
}

public record SelectableItemStyle
{
    public static SelectableItemStyle<FormItemStyle> TabsHeader => new()
    {
        Normal = FormItemStyle.OptionalInput,
        Selected = FormItemStyle.RequiredInput
    };
    
    /// <summary>
    /// Each read builds a fresh SegmentedControlDefault and returns a copy whose selected state
    /// swaps only the background color. Normal and the other selected values stay as in the
    /// default.
    /// </summary>
    public static SelectableItemStyle<LabelStyle> Dimensions => SegmentedControlDefault with { Selected = SegmentedControlDefault.Selected  with { BackgroundColor = "#88ad9d".ToColor()} };
    public static SelectableItemStyle<LabelStyle> Periods => SegmentedControlDefault with { Selected = SegmentedControlDefault.Selected  with { BackgroundColor = "#7da2dc".ToColor()}  };

    /// <summary>
    /// This property is expression-bodied, so each access returns a new instance that callers may
    /// change without affecting any other reader.
    /// </summary>
    public static SelectableItemStyle<LabelStyle> SegmentedControlDefault => new()
    {
        Normal = new LabelStyle
        {
            FontSize = FontSize.M,
            TextColor = "#868686".ToColor(),
            Weight = Weight.Light,
            BackgroundColor = "#F3F3F3".ToColor()
        },
        Selected = new LabelStyle()
        {
            FontSize = FontSize.M,
            TextColor = ColorGuide.White,
            Weight = Weight.Light,
            BackgroundColor = ColorGuide.Gray
        }
    };
    /// <summary>
    /// Unlike the properties above, this and ProgressBarInMessages are fields set once, so every
    /// reader gets the same instance. The two differ only in the Normal background.
    /// </summary>
    public static SelectableItemStyle<ViewStyle> ProgressBar = new()
    {
        Normal = new ViewStyle
        {
            BackgroundColor = Color.FromHexString("#EFEFF4")
        },
        Selected = new ViewStyle
        {
            BackgroundColor = Color.FromHexString("#9E3C61")
        }
    };

    public static SelectableItemStyle<ViewStyle> ProgressBarInMessages = new()
    {
        Normal = new ViewStyle
        {
            BackgroundColor = ColorGuide.White
        },
        Selected = new ViewStyle
        {
            BackgroundColor = Color.FromHexString("#9E3C61")
        }
    };
}
