/*
 * Builds a horizontal legend of two items, outer first, then a vertical separator, then inner,
 * each item a square colour swatch beside a text label. ApplyStyle recolours both swatches and
 * styles both labels from one style object and returns the view for chaining. BehaviorFor binds
 * each label to the matching half of the view model, with subscriptions collected in the behaviour
 * set.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Messages.MessageControls;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    public class DoubleProgressLegendView: HorizontalStackView, IBindable<DoubleProgressLegendView, DoubleProgressViewModel>
    {
        private readonly LegendItemView inner;
        private readonly LegendItemView outer;

        public DoubleProgressLegendView(Context? context = null)
            : base(CurrentContext.SelfOrCurrent(context))
        {
            Spacing = 16.Dp();
            // Array order sets the on-screen left-to-right order, so outer comes before inner;
            // As(out ...) captures each item into its readonly field while the array is built.
            Items = new View[]
            {
                new LegendItemView(Context).As(out outer),
                new VerticalSeparatorView(Context),
                new LegendItemView(Context).As(out inner),
            };
        }

        public DoubleProgressLegendView ApplyStyle(DoubleProgressLegendStyle style)
        {
            // Replaces the red default swatch background set in LegendItemView with the style's
            // colour for each ring.
            inner.Icon.Background = new ColorDrawable(style.Inner.AndroidColor());
            outer.Icon.Background = new ColorDrawable(style.Outer.AndroidColor());
            
            inner.Title.ApplyStyle(style.Label);
            outer.Title.ApplyStyle(style.Label);

            return this;
        }

        public BehaviorSet<DoubleProgressViewModel, DoubleProgressLegendView> BehaviorFor(DoubleProgressViewModel viewModel)
        {
            return new BehaviorSet<DoubleProgressViewModel, DoubleProgressLegendView>(viewModel, this)
                .With(x =>
                {
                    // Inner and outer titles each get their own BindTitle against their own half
                    // of the view model, sharing one subscription collection.
                    x.View.inner.Title.Behavior(x.ViewModel.Inner, x.Subscriptions,
                        new BindTitle());
                    x.View.outer.Title.Behavior(x.ViewModel.Outer, x.Subscriptions,
                        new BindTitle());
                });
        }

        public class LegendItemView: RelativeLayout
        {
            private readonly View icon;
            private readonly AppCompatTextView title;

            public LegendItemView(Context context)
                : base(context)
            {
                // The icon must be created and captured before the title, because the title's
                // layout rule positions it relative to Icon.
                new View(context).As(out icon).Make(x =>
                {
                    x.Background = new ColorDrawable(Color.Red);
                }).AddInto(this, x => x.Width(16.Dp()).Height(16.Dp()).CenterVertical().AtLeftOfParent());

                // The title is sized to its content, pinned to the top and bottom, and placed 4 dp
                // right of the 16 dp icon, starting with placeholder text.
                new AppCompatTextView(context)
                    .Set("item 1")
                    .As(out title)
                    .AddInto(this, x => x
                        .WidthOfSelf().HeightOfSelf().AtTopOfParent().AtBottomOfParent()
                        .LeftToRightOf(Icon, 4.Dp()));
            }

            public View Icon => icon;
            public AppCompatTextView Title => title;
        }
    }
}
