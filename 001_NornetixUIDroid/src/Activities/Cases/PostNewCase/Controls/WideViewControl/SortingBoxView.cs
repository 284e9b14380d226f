/*
 * Renders an uppercase title with a sort-direction arrow, centred horizontally, and cycles the
 * direction on tap. Taps push a new direction into the view model's Direction stream. The view
 * then learns the direction only from that stream's emissions, which set the icon and the locally
 * remembered value. Both subscriptions live in the caller's composite, so disposing it stops taps
 * and icon updates alike.
 */
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Cases.PostNewCase.WideViewModels;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.WideViewControl;

public class SortingBoxView : RelativeLayout
{
    /// <summary>
    /// Last direction received from vm.Direction. The click handler reads it to choose the next
    /// value, so it is written only by the Direction subscription.
    /// </summary>
    private SortDirection? sortingDirection;

    public SortingBoxView(
        Context context, 
        ISortingBoxViewModel vm, 
        WideViewStyle.SortingBoxStyle style,
        CompositeDisposable subscriptions) : base(context)
    {
        var box = new RelativeLayout(context);
        box.AddInto(this, x => x
                .WidthOfSelf()
                .HeightOfParent()
                .CenterHorizontal());
        {
            var title = new AppCompatTextView(context);
            title.ApplyStyle(style.Title);
            title.AddInto(box, x => x
                        .WidthOfSelf()
                        .HeightOfSelf()
                        .AtLeftOfParent()
                        .CenterVertical());
            title.Text = vm.Title.ToUpper();

            var icon = new AppCompatImageView(context);
            icon.SetImageResource(Resource.Drawable.ic_sortingDirection_none);
            icon.SetScaleType(ImageView.ScaleType.FitCenter);
            icon.AddInto(box, x => x
                    .Width(18.Dp())
                    .Height(18.Dp())
                    .CenterVertical()
                    .LeftToRightOf(title, 2.Dp()));

            // Taps cycle none → Asc, Asc → Desc and Desc → Asc. The value is only sent to the view
            // model; the icon changes when the stream emits it back.
            this.ObserveClick()
                .Subscribe(_ =>
                {
                    if (sortingDirection.HasValue)
                        vm.Direction.OnNext(sortingDirection.Value == SortDirection.Asc ? SortDirection.Desc : SortDirection.Asc);
                    else
                        vm.Direction.OnNext(SortDirection.Asc);
                })
                .InScopeOf(subscriptions);

            vm.Direction
                .Subscribe(direction =>
                {
                    // A null direction resets to the neutral icon and clears the remembered value,
                    // so the next tap starts again at Asc.
                    if (direction.HasValue)
                    {
                        icon.SetImageResource(direction.Value == SortDirection.Asc ? Resource.Drawable.ic_sortingDirection_up : Resource.Drawable.ic_sortingDirection_down);
                        sortingDirection = direction;
                    }
                    else {
                        icon.SetImageResource(Resource.Drawable.ic_sortingDirection_none);
                        sortingDirection = null;
                    }
                })
                .InScopeOf(subscriptions);
        }
    }
}
