/*
 * Holds the label and button styles for a social media link entry. Unset properties fall back to
 * one section-title label style and the Message button style. Default replaces each of them with
 * explicit font sizes, colours and weights. FollowStyleFor builds a follow button for each network
 * by copying the Primary preset with a `with` expression and changing its background colour and
 * corner radius.
 */
using Nornetix.Core.DataContracts.Common;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.ProfileInfo.SocialMediaLinks
{
    public record MediaLinkStyle
    {
        public LabelStyle Title { get; set; } = LabelStyle.MessageEditorSectionTitle;

        public LabelStyle AccountName { get; set; } = LabelStyle.MessageEditorSectionTitle;

        public LabelStyle HighlightedText { get; set; } = LabelStyle.MessageEditorSectionTitle;

        public LabelStyle Description { get; set; } = LabelStyle.MessageEditorSectionTitle;

        public ButtonStyle Follow { get; set; } = ButtonStyle.Message;

        public LabelStyle RealUserName { get; set; } = LabelStyle.MessageEditorSectionTitle;

        /// <summary>
        /// A get-only static built once. Title alone uses the larger L size and a hex colour; the
        /// other labels are M-sized black, bold except for the light Description.
        /// </summary>
        public static MediaLinkStyle Default { get; } = new ()
        {
            Title = new LabelStyle
            {
                FontSize = FontSize.L,
                TextColor = "#878787".ToColor(),
            },
            AccountName = new LabelStyle
            {
                FontSize = FontSize.M,
                TextColor = ColorGuide.Black,
                Weight = Weight.Bold,
            },
            RealUserName = new LabelStyle
            {
                FontSize = FontSize.M,
                TextColor = ColorGuide.Black,
                Weight = Weight.Bold,
            },
            HighlightedText = new LabelStyle
            {
                FontSize = FontSize.M,
                TextColor = ColorGuide.Black,
                Weight = Weight.Bold,
            },
            Description = new LabelStyle
            {
                FontSize = FontSize.M,
                TextColor = ColorGuide.Black,
                Weight = Weight.Light,
            },
            Follow = ButtonStyle.Primary,
        };

        /// <summary>
        /// Twitter and Youtube share one style. Each known type gets a new record, so callers can
        /// change the result without touching ButtonStyle.Primary. Any other value, such as an id
        /// cast from data, gets Default.Follow, which is the shared Primary instance itself.
        /// </summary>
        public static ButtonStyle FollowStyleFor(SocialMediaType type)
        {
            return type switch
            {
                SocialMediaType.Facebook => ButtonStyle.Primary with
                {
                    BackgroundColor = "#1b74e4".ToColor(),
                    CornerRadius = 4,
                },
                SocialMediaType.Twitter or SocialMediaType.Youtube => ButtonStyle.Primary with
                {
                    BackgroundColor = "#0f1419".ToColor(),
                    CornerRadius = 16,
                },
                SocialMediaType.Instagram => ButtonStyle.Primary with
                {
                    BackgroundColor = "#0095f6".ToColor(),
                    CornerRadius = 4,
                },
                SocialMediaType.LinkedIn => ButtonStyle.Primary with
                {
                    BackgroundColor = "#0a66c2".ToColor(),
                    CornerRadius = 16,
                },
                SocialMediaType.Tiktok => ButtonStyle.Primary with
                {
                    BackgroundColor = "#fe2c55".ToColor(),
                    CornerRadius = 4,
                },
                _ => Default.Follow
            };
        }
    }
}
