using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Common.ListOfSteps;

/// <summary>
/// These are shared style presets for the step list.
/// </summary>
public static class ListOfStepsStyles
{
   /// <summary>
   /// This is created once and shared. The record has public setters, so assigning a property on
   /// Default changes it for every user. The subtitle is larger and heavier than the title (13 bold
   /// against 11 light). The colors and header background match the record's own defaults.
   /// </summary>
   public static ListOfStepStyle Default { get; } =
      new()
      {
         StepDescriptionTitle =
            new LabelStyle
            {
               FontSize = 11,
               TextColor = Color.FromHexString("#333333"),
               Weight = Weight.Light
            },
         StepDescriptionSubtitle =
            new LabelStyle
            {
               FontSize = 13,
               TextColor = Color.FromHexString("#333333"),
               Weight = Weight.Bold
            },
         StepDescriptionTextColorSelected = Color.FromHexString("#FFFFFF"),
         StepDescriptionTextColorNormal = Color.FromHexString("#333333"),
         HeaderItemBackgroundStyle =
            new SelectableWithHistoryItemStyle<ViewStyle>
            {
               NeverSelected =
                  new ViewStyle { BackgroundColor = Color.FromHexString("#EFEFF4"), BorderColor = null, BorderWidth = 0 },
               WasSelected = new ViewStyle
               {
                  BackgroundColor = Color.FromHexString("#FFFFFF"),
                  BorderColor = Color.FromHexString("#E1E1E1"),
                  BorderWidth = 1
               }
            }
      };
}

/// <summary>
/// Title and subtitle styles have no initializer here. Default or the caller must supply them. The
/// two text colors and the header background start with the same values Default uses.
/// HeaderItemBackgroundStyle sets only NeverSelected and WasSelected.
/// </summary>
public record ListOfStepStyle
{
   /// <summary>
   ///    Configures the style of the title of the step description when it is not selected.
   /// </summary>
   public LabelStyle StepDescriptionTitle { get; set; }

   /// <summary>
   ///    Configures the style of the subtitle of the step description when it is not selected.
   /// </summary>
   public LabelStyle StepDescriptionSubtitle { get; set; }

   /// <summary>
   ///    Gets or sets the text color of the step description for a selected item.
   /// </summary>
   public Color StepDescriptionTextColorSelected { get; set; } = Color.FromHexString("#FFFFFF");

   /// <summary>
   ///    Gets or sets the text color of the step description for an unselected item.
   /// </summary>
   public Color StepDescriptionTextColorNormal { get; set; } = Color.FromHexString("#333333");

   /// <summary>
   ///    Gets or sets the background style of a header item depending on its selection history.
   /// </summary>
   public SelectableWithHistoryItemStyle<ViewStyle> HeaderItemBackgroundStyle { get; set; } =
      new()
      {
         NeverSelected = new ViewStyle
         {
            BackgroundColor = Color.FromHexString("#EFEFF4"),
            BorderColor = null,
            BorderWidth = 0
         },
         WasSelected = new ViewStyle
         {
            BackgroundColor = Color.FromHexString("#FFFFFF"),
            BorderColor = Color.FromHexString("#E1E1E1"),
            BorderWidth = 1
         }
      };
}
