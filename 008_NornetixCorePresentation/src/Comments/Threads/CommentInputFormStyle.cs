/*
 * Default look of the comment entry box: a white, bordered message field with medium text and a
 * light grey placeholder.
 */
using Nornetix.CrossCutting.Colors;
using Nornetix.Core.Presentation.Common.Styles;

namespace Nornetix.Core.Presentation.Comments.Threads
{
    public record CommentInputFormStyle
    {
        /// <summary>
        /// A single shared instance; because the record's properties are settable, changing it
        /// changes the default for every later reader.
        /// </summary>
        public static readonly CommentInputFormStyle Default = new CommentInputFormStyle()
        {
            Message = new LabelStyle()
            {
                FontSize = FontSize.M,

                TextColor = "#363439".ToColor(),

                BackgroundColor = ColorGuide.White,

                BorderWidth = 1,

                BorderColor = "#DBDBDB".ToColor(),

                CornerRadius = 2,
            },

            MessagePlaceholder = new LabelStyle()
            {
                TextColor = "#C0C0C0".ToColor (),
            }
        };

        public LabelStyle? Message { get; set; }

        public LabelStyle? MessagePlaceholder { get; set; }
    }
}
