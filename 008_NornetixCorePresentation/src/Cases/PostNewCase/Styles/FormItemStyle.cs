/*
 * Defines the styles for a form field: a title and a subtitle label, and, in the generic form, an
 * input whose style type the caller chooses. The shared title and subtitle labels are built once
 * as static properties and then reused by the ready-made field presets. Those presets must come
 * after the labels they use, because static initializers run from top to bottom and a preset built
 * earlier would read null. Each preset returns the same instance on every read, so a change to a
 * shared label reaches every preset that holds it.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public record FormItemStyle
{
    public LabelStyle Title { get; set; } = new();
    public LabelStyle Subtitle { get; set; } = new();

    /// <summary>
    /// A bold dark title for required fields. The optional title is the same but light, and the
    /// disabled title is light and a lighter grey.
    /// </summary>
    public static LabelStyle RequiredFieldTitle { get; } = new()
                                                           {
                                                               FontSize = 15,
                                                               TextColor = Color.FromHexString("#333333"),
                                                               Weight = Weight.Bold
                                                           };

    public static LabelStyle FieldSubtitle { get; } = new()
                                                      {
                                                          FontSize = 15,
                                                          TextColor = Color.FromHexString("#999999"),
                                                          Weight = Weight.Light
                                                      };

    public static LabelStyle OptionalFieldTitle { get; } = new()
                                                           {
                                                               FontSize = 15,
                                                               TextColor = Color.FromHexString("#333333"),
                                                               Weight = Weight.Light
                                                           };


    public static LabelStyle DisabledFieldTitle { get; } = new()
                                                           {
                                                               FontSize = 15,
                                                               TextColor = Color.FromHexString("#858383"),
                                                               Weight = Weight.Light
                                                           };

    /// <summary>
    /// The input has a white background. OptionalInput uses the same input values except for a
    /// clear background.
    /// </summary>
    public static FormItemStyle<LabelStyle> RequiredInput { get; } = new()
    {
        Title = RequiredFieldTitle,
        Subtitle = FieldSubtitle,
        Input = new()
        {
            BackgroundColor = ColorGuide.White,
            BorderColor = Color.FromHexString("#E1E1E1"),
            BorderWidth = 1,
            FontSize = 16,
            TextColor = Color.FromHexString("#333333"),
        },
    };

    /// <summary>
    /// Input is set in place on the ViewStyle that FormItemStyle&lt;T&gt; already created, so only
    /// its background colour changes from the default.
    /// </summary>
    public static FormItemStyle<ViewStyle> RequiredView { get; } = new()
    {
        Title = RequiredFieldTitle,
        Subtitle = FieldSubtitle,
        Input =
        {
            BackgroundColor = Color.FromHexString("#4571A7")
        }
    };

    public static FormItemStyle<LabelStyle> OptionalInput { get; } = new()
    {
        Title = OptionalFieldTitle,
        Input = new()
        {
            BackgroundColor = ColorGuide.Clear,
            BorderColor = Color.FromHexString("#E1E1E1"),
            BorderWidth = 1,
            FontSize = 16,
            TextColor = Color.FromHexString("#333333"),
        },
        Subtitle = FieldSubtitle,
    };

    /// <summary>
    /// Reuses RequiredInput as its placeholder and leaves Subtitle at its default.
    /// CommentFilteringDropdown is built the same way and differs only in its background colour.
    /// </summary>
    public static FormItemStyle<LabelWithPlaceholderStyle> MessageSortByDropdown { get; } = new()
    {
        Title = OptionalFieldTitle,
        Input = new()
        {
            Placeholder = RequiredInput,
            Content = new()
            {
                FontSize = 15,
                TextColor = Color.FromHexString("#333333"),
                Weight = Weight.Bold
            },

            BackgroundColor = Color.FromHexString("#EFEFF4"),
        },
    };

    public static FormItemStyle<LabelWithPlaceholderStyle> CommentFilteringDropdown { get; } = new()
    {
        Title = OptionalFieldTitle,
        Input = new()
        {
            Placeholder = RequiredInput,
            Content = new()
            {
                FontSize = 15,
                TextColor = Color.FromHexString("#333333"),
                Weight = Weight.Bold
            },

            BackgroundColor = Color.FromHexString("#f4f4f4"),
        },
    };
}

/// <summary>
/// T must have a parameterless constructor so that Input can start as a fresh default instance.
/// Presets then either fill that instance in place or replace it.
/// </summary>
public record FormItemStyle<T> : FormItemStyle
    where T : new()
{
    public T Input { get; set; } = new();
}
