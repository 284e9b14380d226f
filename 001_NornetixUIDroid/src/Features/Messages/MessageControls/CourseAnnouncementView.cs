/*
 * Builds a fixed announcement banner with an icon on the left and the title "Course Announcement"
 * beside it, both centered vertically. Both views take the default announcement comment style, and
 * the icon is tinted with that style's text colour so it matches the title.
 */
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Messages;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Extensions;

using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls
{
    public class CourseAnnouncementView : RelativeLayout
    {
        private readonly AppCompatImageView icon;
        private readonly AppCompatTextView title;

        /// <summary>
        /// The attributes are ignored, so an instance inflated from XML looks the same as one built
        /// in code.
        /// </summary>
        public CourseAnnouncementView(Context context, Android.Util.IAttributeSet attrs)
            : this(context)
        {
        }

        public CourseAnnouncementView(Context context)
            : base(context)
        {
            new AppCompatImageView(Context)
                .Make(x => x.SetImageResource(2131230852))
                .As(out icon)
                .AddInto(this, x => x.Width(20.Dp())
                    .Height(20.Dp())
                    .AtLeftOfParent(10.Dp())
                    .CenterVertical());

            new AppCompatTextView(Context)
                .As(out title)
                .Set("Course Announcement")
                .AddInto(this, x => x.IgnoreWidth()
                    .HeightOfSelf()
                    .LeftToRightOf(icon, 8.Dp())
                    .AtRightOfParent(10.Dp())
                    .CenterVertical());

            var t = Core.Presentation.Comments.Threads.CommentMessageStyle.Default.Announcement;
            this.ApplyStyle(t);
            title.ApplyStyle(t);
            icon.SetColorFilter(t.TextColor.AndroidColor());
        }
    }
}
