/*
 * Places an icon and then a title side by side in a horizontal row, 8 dp apart, inside a relative
 * layout. The row takes its own size, and the constructor's alignment decides where the row sits.
 * Callers fill Title and Icon through the exposed properties after construction.
 */
using Android.Content;
using Android.Text;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Colors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Android.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters.RelativeLayoutParameters;
using static Nornetix.UI.Droid.Helpers.DevicePointExtensions;
using System.Reactive.Disposables;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
public class IconWithTitleButtonView : RelativeLayout
{
    public IconWithTitleButtonView(Context context, Alignment contentAlignment = Alignment.Center) : base(context)
    {
        Title = new AppCompatTextView(context);
        Icon = new AppCompatImageView(context);

        new HorizontalStackView(context)
        {
            Spacing = 8.Dp(),
            Items = [Icon, Title]
        }.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().Decide(a =>
        {
            // Center centres the row both ways. Right pins it 16 dp from the right edge. Any other
            // value pins it 16 dp from the left. Right and the other values also centre the row
            // vertically.
            return contentAlignment switch
            {
                Alignment.Center => a.CenterInParent(),
                Alignment.Right => a.AtRightOfParent(16.Dp()).CenterVertical(),
                _ => a.AtLeftOfParent(16.Dp()).CenterVertical(),
            };
        }));
    }

    public AppCompatTextView Title { get; }
    public AppCompatImageView Icon { get; }
}
