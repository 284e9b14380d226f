/*
 * Shows a percentage as a fixed-size square progress indicator, or an "N/A" label in the same spot
 * when the percentage is null. The constructor stacks both views as layers of one LayeredLayout.
 * The write-only Progress property is the one place that switches between the two layers. Every
 * BehaviorFor overload sends its fixed value, or each observable emission, through that setter.
 */
using System;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Others;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Controls.ProgressIndicator;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    /// <summary>
    /// Bindable to a fixed nullable percentage or to an observable of them; the non-nullable
    /// observable overload further down is not listed among these interfaces.
    /// </summary>
    public class ProgressView : Android.Widget.FrameLayout, IBindable<ProgressView, Percentage?>,
        IBindable<ProgressView, IObservable<Percentage?>>
    {
        /// <summary>
        /// Both layers are captured through As(out ...) during construction so that ApplyStyle and
        /// the Progress setter can reach them later.
        /// </summary>
        private readonly ProgressItemView progress;
        private readonly AppCompatTextView progressNA;

        public ProgressView(DevicePoint progressSize, Android.Content.Context context = null!)
            : base(context.SelfOrCurrent())
        {
            // Both layers share one frame. The label starts hidden and is centered at its own
            // size, so until Progress is first set only the indicator shows.
            var contents = new LayeredLayout
            {
                Layers = new Android.Views.View[]
                {
                    new ProgressItemView(Context, progressSize.Value).As(out progress),
                    new AppCompatTextView(Context)
                        .As(out progressNA)
                        .Hide()
                        .Set("N/A")
                        .ApplyStyle(ProgressStyle.GreenSmall.NA)
                        .WithRelativeFrame(x => x
                            .WidthOfSelf()
                            .HeightOfSelf()
                            .CenterInParent()),
                }
            };

            // The layered content is forced to progressSize in both width and height, making the
            // control square whatever the layers measure.
            contents.AddInto(this, x => x.Width(progressSize).Height(progressSize));
        }

        /// <summary>
        /// Restyles both layers together so a style change keeps the indicator and the N/A label
        /// matched; returns this for chaining.
        /// </summary>
        public ProgressView ApplyStyle(ProgressStyle style)
        {
            progress.ApplyStyle(style.Diagram);
            progressNA.ApplyStyle(style.NA);
            return this;
        }

        public Percentage? Progress
        {
            set
            {
                // A non-null value passes its 0–100 form to the indicator and removes the label
                // with Gone. For example, a From0To100Value of 42 sets Item.Progress to 42. Null
                // does the reverse, so after any set exactly one layer is visible.
                if (value != null)
                {
                    progress.Item.Progress = value.Value.From0To100Value;
                    progress.Visibility = Android.Views.ViewStates.Visible;
                    progressNA.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                {
                    progress.Visibility = Android.Views.ViewStates.Gone;
                    progressNA.Visibility = Android.Views.ViewStates.Visible;
                }
            }
        }

        public BehaviorSet<Percentage?, ProgressView> BehaviorFor(Percentage? viewModel)
        {
            return new BehaviorSet<Percentage?, ProgressView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    // Applied once with the fixed value; no subscription is made, so the scope s
                    // goes unused.
                    v.Progress = vm;
                });
        }
        
        public BehaviorSet<IObservable<Percentage?>, ProgressView> BehaviorFor(IObservable<Percentage?> viewModel)
        {
            return new BehaviorSet<IObservable<Percentage?>, ProgressView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    // Each emission, null included, goes through the Progress setter; the
                    // subscription is registered with scope s through InScopeOf.
                    vm.Subscribe(percentage => v.Progress = percentage)
                        .InScopeOf(s);
                });
        }

        public BehaviorSet<IObservable<Percentage>, ProgressView> BehaviorFor(IObservable<Percentage> viewModel)
        {
            return new BehaviorSet<IObservable<Percentage>, ProgressView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    // Works like the nullable overload, but each Percentage converts implicitly to
                    // Percentage? on assignment, so this path never brings up the N/A label.
                    vm.Subscribe(percentage => v.Progress = percentage)
                        .InScopeOf(s);
                });
        }
    }
}
