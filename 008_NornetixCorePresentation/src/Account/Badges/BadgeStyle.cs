/*
 * Describes how a badge is drawn: a record holding a tint color plus four label styles. Three
 * shared presets are built by ColorfulBadge from fixed hex colors, and GetBy maps a badge category
 * to one of them. Callers therefore receive the same static preset instances rather than fresh
 * copies.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Data.Users;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Account.Badges
{
  public record BadgeStyle
  {
    // Default colors
    public static Color Green = Nornetix.CrossCutting.Colors.ColorExtensions.ToColor("#4d9c90");
    public static Color Blue = Nornetix.CrossCutting.Colors.ColorExtensions.ToColor("#2D9CDB");
    public static Color Red = Nornetix.CrossCutting.Colors.ColorExtensions.ToColor("#8E2C85");
    public static Color Gray = Nornetix.CrossCutting.Colors.ColorExtensions.ToColor("#ababab");
    
    // Colors set
    public static BadgeStyle Learn { get; } = ColorfulBadge(Green);
    public static BadgeStyle Share { get; } = ColorfulBadge(Blue);
    public static BadgeStyle Care { get; } = ColorfulBadge(Red);


    /// <summary>
    /// Title, subtitle and rank take the given tint, bold for the first two and light for rank. The
    /// smaller description text stays gray whatever the tint.
    /// </summary>
    private static BadgeStyle ColorfulBadge(Color tint)
    {
      return new BadgeStyle
      {
        TintColor = tint,
        Title = new LabelStyle
        {
          Weight = Weight.Bold,
          FontSize = FontSize.M,
          TextColor = tint
        },
        Subtitle = new LabelStyle
        {
          Weight = Weight.Bold,
          FontSize = FontSize.M,
          TextColor = tint
        },
        Rank = new LabelStyle
        {
          Weight = Weight.Light,
          FontSize = FontSize.M,
          TextColor = tint
        },
        Description = new LabelStyle
        {
          Weight = Weight.Light,
          FontSize = FontSize.S,
          TextColor = Gray
        },
      };
    }

    // Properties
    public Color TintColor { get; set; } = ColorGuide.Black;
    /// <summary>
    /// These defaults apply only to a BadgeStyle built without ColorfulBadge, because the three
    /// presets overwrite all five properties.
    /// </summary>
    public LabelStyle Title { get; set; } = LabelStyle.LoaderTitle;
    public LabelStyle Description { get; set; } = LabelStyle.Warning;
    public LabelStyle Rank { get; set; } = LabelStyle.Warning;
    public LabelStyle Subtitle { get; set; } = LabelStyle.Warning;

    public static BadgeStyle GetBy(BadgeViewModel badge)
      => GetBy(badge.Category);

    /// <summary>
    /// Categories are paired by preset: Progress and ApplicationStreak use Learn, Teaching and
    /// TopContributor use Share, and PatientCare and Highlight use Care. Any unlisted value falls
    /// back to the green Learn style.
    /// </summary>
    public static BadgeStyle GetBy(BadgeType badge)
      => badge switch
      {
        BadgeType.Teaching => Share,
        BadgeType.PatientCare => Care,
        BadgeType.Progress => Learn,
        BadgeType.ApplicationStreak => Learn,
        BadgeType.TopContributor => Share,
        BadgeType.Highlight => Care,
        _ => Learn
      };
  }
}
