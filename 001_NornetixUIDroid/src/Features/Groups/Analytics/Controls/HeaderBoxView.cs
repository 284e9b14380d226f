/*
 * Provides a header strip: a 48 dp tall row, inset 16 dp on each side, into which the view given
 * to Item is placed full width and vertically centred.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;


namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    public class HeaderBoxView : FrameLayout
    {
        private readonly RelativeLayout container;

        public HeaderBoxView(Context? context = null)
            : base(context.SelfOrCurrent())
        {
            new RelativeLayout(Context)
                .As(out container)
                .AddInto(this, x => x.WidthOfParent()
                    .Height(48.Dp())
                    .HorizontalMargin(16.Dp()));
        }

        public required View Item
        {
            set
            {
                // Each assignment adds one more child and removes none, so setting Item twice
                // stacks two views in the row.
                value.AddInto(container, x => x.WidthOfParent().HeightOfSelf().CenterVertical());
            }
        }
    }
}
