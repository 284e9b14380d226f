/*
 * Places a square icon at the left of a relative layout, with a styled label vertically centred to
 * its right. The constructor builds both children and sets a default localized title. The
 * properties then replace the text, the image resource and the label style.
 */
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls
{
    public class IconWithTitleView : RelativeLayout
    {
        private readonly AppCompatTextView title;
        private readonly AppCompatImageView icon;

        public IconWithTitleView(Context context, int spacing = 8, int iconSizeDp = 16)
            : base(context)
        {
            icon = new AppCompatImageView(context);
            icon.SetScaleType(ImageView.ScaleType.Center);
            // The icon must be added before the title, because the title's position is given
            // relative to the icon.
            icon.AddInto(this,
                x => x.Width(iconSizeDp.Dp()).Height(iconSizeDp.Dp())
                    .AtLeftOfParent()
                    .CenterVertical());
            title = new AppCompatTextView(context);
            title.ApplyStyle(FormItemStyle.RequiredInput.Title);
            title.Text = Localizer.Localize("Evidences");
            // The title sizes to its own content and is offset from the icon by spacing, which
            // defaults to 8.
            title.AddInto(this,
                x => x.WidthOfSelf().HeightOfSelf()
                .CenterVertical()
                .LeftToRightOf(icon, spacing.Dp()));
        }

        public string Title
        {
            get => title.Text;
            set => title.Text = value;
        }

        /// <summary>
        /// Write-only, and passed to SetImageResource, so the value is an Android drawable resource
        /// id rather than a name.
        /// </summary>
        public int ImageName
        {
            set => icon.SetImageResource(value);
        }

        /// <summary>
        /// Write-only, and replaces the RequiredInput title style set in the constructor.
        /// </summary>
        public LabelStyle Style
        {
            set => title.ApplyStyle(value);
        }
    }
}
