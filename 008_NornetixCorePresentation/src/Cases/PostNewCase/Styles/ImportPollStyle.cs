/*
 * Sets how the case series field of a poll import is drawn: an editable box with content and
 * placeholder text, and a label for a series that is already linked.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Styles;

public record ImportPollStyle
{
    /// <summary>
    /// Both properties are get-only, so Default cannot replace them. It fills in the instances
    /// their initializers created instead. Within CaseSeries, Content and Placeholder are replaced
    /// with new label styles.
    /// </summary>
    public static readonly ImportPollStyle Default = new()
                                              {
                                                  CaseSeries =
                                                  {
                                                      Content = new() { FontSize = 15, TextColor = ColorGuide.Black },
                                                      Placeholder = new() { FontSize = 15, TextColor = ColorGuide.Gray },
                                                      BackgroundColor = ColorGuide.White, 
                                                      BorderWidth = 1,
                                                      BorderColor = ColorGuide.LightGray
                                                  },

                                                  LinkedCaseSeries =
                                                  {
                                                      TextColor = "#7da2dd".ToColor(),
                                                      FontSize = 15,
                                                      BackgroundColor = ColorGuide.ConcreteGray
                                                  }
                                              };

    /// <summary>
    /// Every new ImportPollStyle starts with default-constructed styles here, and only the Default
    /// preset carries the values above.
    /// </summary>
    public TextEditWithSimplePlaceholderStyle CaseSeries { get; } = new();
    public LabelStyle LinkedCaseSeries { get; } = new();
}
