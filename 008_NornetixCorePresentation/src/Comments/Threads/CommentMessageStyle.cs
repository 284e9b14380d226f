/*
 * Styles for a comment's announcement line: Default is bold black medium text, and Tag adds a
 * light blue border and a pale background.
 */
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.CrossCutting.Colors;

namespace Nornetix.Core.Presentation.Comments.Threads
{
    public record CommentMessageStyle
    {
        /// <summary>
        /// Expression-bodied, so each read builds a new instance that callers can change without
        /// affecting anyone else.
        /// </summary>
        public static CommentMessageStyle Default => new CommentMessageStyle()
        {
            Announcement = new LabelStyle()
            {
                Weight =  Weight.Bold,

                FontSize = FontSize.M,

                TextColor = ColorGuide.Black
            }
        };

        public static CommentMessageStyle Tag => new CommentMessageStyle()
        {
            Announcement = new LabelStyle()
            {
                Weight = Weight.Bold,

                FontSize = FontSize.M,

                TextColor = ColorGuide.Black,

                BorderWidth = 1,

                BorderColor = "#BEDAFF".ToColor(),

                BackgroundColor = "#F3FBFC".ToColor(),
            }
        };

        public LabelStyle? Announcement { get; set; }
    }
}
