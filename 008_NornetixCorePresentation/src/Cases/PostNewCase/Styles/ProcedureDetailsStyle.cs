/*
 * Holds the styling of a procedure details form: a title label, a technique id text field, date
 * and description fields that each carry content and placeholder styles, and save and delete
 * buttons. Default builds one instance by filling nested object initializers on the properties
 * declared below.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public record ProcedureDetailsStyle
{
    /// <summary>
    /// TechniqueId, Date and Description have no setter, so their `= { ... }` blocks here change
    /// the instances created by their property initializers rather than replacing them. Title, Save
    /// and Delete have setters and are simply assigned. Because Default is a static readonly field,
    /// it is one shared object, and readonly fixes only its reference, not its contents.
    /// </summary>
    public static readonly ProcedureDetailsStyle Default = new()
    {
        Title = LabelStyle.PopupHeader,
        TechniqueId =
        {
            Content = new()
            {
                FontSize = 15,
                TextColor = ColorGuide.Black
            },
            Placeholder = new()
            {
                FontSize = 15,
                TextColor = ColorGuide.Gray
            },
            BackgroundColor = ColorGuide.White,
            BorderWidth = 1,
            BorderColor = ColorGuide.LightGray
        },
        Date =
        {
            Content = new LabelStyle
            {
                FontSize = 15,
                TextColor = ColorGuide.Black
            },
            Placeholder =
                new FormItemStyle
                {
                    Title =
                    {
                        FontSize = 15,
                        TextColor = ColorGuide.Gray
                    }
                },
            BorderColor = Color.FromHexString("#EFEFF4"),
            BorderWidth = 1
        },
        Description =
        {
            Content = new LabelStyle
            {
                FontSize = 15,
                TextColor = Color.FromHexString("#333333")
            },
            Placeholder =
                new FormItemStyle
                {
                    Title =
                    {
                        FontSize = 15,
                        TextColor = ColorGuide.Gray
                    }
                },
            BorderColor = Color.FromHexString("#EFEFF4"),
            BorderWidth = 1,
            BackgroundColor = ColorGuide.White
        },
        Save = ButtonStyle.Primary,
        Delete = ButtonStyle.DangerousV2
    };

    #region Content & Placeholder
    public LabelStyle Title { get; set; } = new();
    /// <summary>
    /// This property is get-only, so a `with` copy of this record copies the reference, and the
    /// copy shares this same nested style object.
    /// </summary>
    public TextEditWithSimplePlaceholderStyle TechniqueId { get; } = new();
    public LabelWithPlaceholderStyle Date { get; } = new();
    public LabelWithPlaceholderStyle Description { get; } = new();
    public ButtonStyle Save { get; set; } = new ButtonStyle();
    public ButtonStyle Delete { get; set; } = new ButtonStyle();
    #endregion
}
