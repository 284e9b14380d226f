using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.IndividualReportAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.Styles;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Person;
using Nornetix.UI.Droid.Helpers;
using System;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    /// <summary>
    /// Builds a selector with a round person icon in the centre, a previous button to its left and
    /// a next button to its right. ApplyStyle stores the switcher style and styles the icon.
    /// BehaviorFor reads that stored style when the behavior set is applied, so ApplyStyle has to
    /// run before the binding is applied. The binding wires each button to the view model's Prev
    /// and Next with enabled and disabled styles. A click on the icon opens a LifeSearchDialog over
    /// the view model's LifeSearch. That dialog builds its rows with whatever CreateItem holds at
    /// the time of the click.
    /// </summary>
    public class PrevNextSelectorView<T> : RelativeLayout
    {
        private readonly IconPersonView personIcon;
        private readonly AppCompatButton previous;
        private readonly AppCompatButton next;
        /// <summary>
        /// Set only by ApplyStyle and read inside the binding lambda for the button states.
        /// </summary>
        private ResidentSwitcherStyle style;

        public PrevNextSelectorView(Context? context = null)
            : base(context.SelfOrCurrent())
        {
            new IconPersonView(Context)
                .As(out personIcon)
                .AddInto(this, x => x.Width(32.Dp())
                    .Height(32.Dp())
                    .CenterInParent());

            // IgnoreWidth, together with anchoring to the parent's left edge (1 dp in) and to 8 dp
            // left of the icon, makes the button span exactly that gap. Zero padding lets its
            // content fit the 24 dp height.
            new AppCompatButton(Context)
                .Make(x => x.SetPadding(0, 0, 0, 0))
                .As(out previous)
                .AddInto(this, x => x.IgnoreWidth()
                    .Height(24.Dp())
                    .CenterVertical()
                    .RightToLeftOf(personIcon, 8.Dp())
                    .AtLeftOfParent(1.Dp()));

            // This mirrors the previous button on the right side: it spans from 8 dp right of the
            // icon to 1 dp inside the parent's right edge.
            new AppCompatButton(Context)
                .Make(x => x.SetPadding(0, 0, 0, 0))
                .As(out next)
                .AddInto(this, x => x.IgnoreWidth()
                    .Height(24.Dp())
                    .CenterVertical()
                    .LeftToRightOf(personIcon, 8.Dp())
                    .AtRightOfParent(1.Dp()));
        }

        public PrevNextSelectorView<T> ApplyStyle(ResidentSwitcherStyle style)
        {
            this.style = style;
            personIcon.ApplyStyle(style.Switcher);
            return this;
        }

        public BehaviorSet<SelectorViewModel<T>, PrevNextSelectorView<T>> BehaviorFor(SelectorViewModel<T> viewModel)
        {
            return new BehaviorSet<SelectorViewModel<T>, PrevNextSelectorView<T>>(viewModel, this)
                .With(x =>
                {
                    DefaultControlsBehaviors.BehaviorFor(x.View.previous, x.ViewModel.Prev, style.Enabled, style.Disabled)
                        .Apply(x.Subscriptions);
                    DefaultControlsBehaviors.BehaviorFor(x.View.next, x.ViewModel.Next, style.Enabled, style.Disabled)
                        .Apply(x.Subscriptions);
                    // CreateItem is read when each click happens, not when the binding is applied,
                    // so a later assignment still reaches new dialogs.
                    x.View.personIcon.ObserveClick()
                        .Subscribe(_ => new LifeSearchDialog<T>(
                            x.View.Context!, Resource.Style.DialogAnimationFadeInOut, x.ViewModel.LifeSearch)
                        {
                            CreateItem = CreateItem
                        }.Show())
                        .InScopeOf(x.Subscriptions);
                });
        }

        /// <summary>
        /// Item factory passed to the search dialog; it may be null.
        /// </summary>
        public Func<IViewWithViewModel<T>>? CreateItem { get; set; }

        /// <summary>
        /// A circular button face that holds a centred 16 dp user icon.
        /// </summary>
        public class IconPersonView : RelativeLayout
        {
            private readonly AppCompatImageView image;

            public IconPersonView(Context? context = null)
                : base(context.SelfOrResolve())
            {
                image = new AppCompatImageView(Context);
                image.SetImageResource(Resource.Drawable.home_user_icon);
                image
                    .AddInto(this, x => x.Width(16.Dp())
                        .Height(16.Dp())
                        .CenterInParent());
            }

            public IconPersonView ApplyStyle(ButtonStyle style)
            {
                // The icon is tinted with the style's font colour, so it matches the text colour
                // of the other buttons.
                image.SetColorFilter(style.FontColor.Value.AndroidColor());
                // Casting to View selects the general View style extension; calling ApplyStyle on
                // this directly would resolve to this method and recurse.
                this.CastTo<View>().ApplyStyle(style);
                this.MakeOval();
                return this;
            }
        }
    }
}
