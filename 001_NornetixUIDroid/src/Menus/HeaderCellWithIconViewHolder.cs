/*
 * Builds, in code, a collapsible header cell with a small icon beside a title, and wraps it in a
 * RecyclerView holder. The cell nests a RelativeLayout holding the icon and title inside a
 * HeaderBoxView, inside a CollapseIndicatorView. All of it is styled from the analytics pass-menu
 * header style. The holder exposes the cell through Content, and exposes a settable DividerInset
 * for the insets-provider interface.
 */
using Android.Runtime;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Features.Groups.Analytics.Controls;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Menus;

public class HeaderCellWithIconViewHolder : RecyclerView.ViewHolder, ViewHolderInsetsProvider.IHasDividerInset
{
    public HeaderCellWithIconViewHolder(Android.Content.Context context) : this(new HeaderCellWithIcon(context))
    {
    }

    /// <summary>
    /// Kept private so the public constructor can create the cell and use that one instance as both
    /// the ItemView and Content.
    /// </summary>
    private HeaderCellWithIconViewHolder(HeaderCellWithIcon content) : base(content)
    {
        Content = content;
    }

    public HeaderCellWithIcon Content { get; }
    public int DividerInset { get; set; }

    public class HeaderCellWithIcon : Android.Widget.FrameLayout
    {
        /// <summary>
        /// Not readonly, unlike indicator. It is assigned through As(out ...) inside a Make lambda,
        /// and C# does not allow writing readonly fields there.
        /// </summary>
        private AppCompatTextView title;
        private readonly CollapseIndicatorView indicator;
        private IconView icon;

        public HeaderCellWithIcon(Android.Content.Context context) : base(context)
        {
            new CollapseIndicatorView(context)
            {
                Item = new HeaderBoxView(context)
                {
                    Item = new Android.Widget.RelativeLayout(context)
                        .Make(layout =>
                        {
                            // The icon is created before the title because the title's
                            // LeftToRightOf(icon, 8dp) rule needs the icon field already assigned.
                            new IconView(context, default, 16)
                                .As(out icon)
                                .Make(x =>
                                {
                                    // The icon takes the title's text colour as its tint, so the
                                    // icon and the label match.
                                    x.TintColor = Core.Presentation.Groups.AnalyticsSection.HeaderStyle
                                        .PassMenuHeader.Title.TextColor;
                                    x.ScaleType = Android.Widget.ImageView.ScaleType.FitCenter;
                                })
                                .AddInto(layout, x => x.Width(16.Dp()).Height(16.Dp()).MarginLeft(12.Dp())
                                    .CenterVertical());

                            new AppCompatTextView(context)
                                .As(out title)
                                .ApplyStyle(Core.Presentation.Groups.AnalyticsSection.HeaderStyle.PassMenuHeader.Title)
                                .AddInto(layout, x => x.WidthOfSelf().HeightOfSelf().CenterVertical()
                                    .LeftToRightOf(icon, 8.Dp()));
                        })
                }
            }
            .As(out indicator)
            .ApplyStyle(Core.Presentation.Groups.AnalyticsSection.HeaderStyle.Default.Background)
            .AddInto(this, x => x.WidthOfParent().HeightOfSelf());
        }

        public IconView Icon => icon;

        public AppCompatTextView Title => title;

        /// <summary>
        /// Exposed only through the collapse-indicator interface, so callers cannot reach the
        /// concrete view.
        /// </summary>
        public Features.Groups.Analytics.SectionsControl.ICollapseIndicatorView Indicator => indicator;
    }
}
