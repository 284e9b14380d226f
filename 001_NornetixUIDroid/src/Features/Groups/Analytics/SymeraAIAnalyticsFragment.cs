/*
 * Builds an Android analytics screen over a SymeraAI statistics view model that it borrows from
 * its parent fragment instead of creating one. CreateView assembles a declarative tree of views
 * inside a TryAgainView and a RefreshableView. Each view is bound to a view-model member through
 * BehaviorFor(...).Apply(scope), and most bindings go into the fragment's Subscriptions. For each
 * category the tree adds a header with a send-message button, a templated list of resident rows
 * and a CategorySummaryView wrapped in IfCollapsed. The nested classes are the parts of that tree:
 * the resident row, the total target/completed pair split by a divider, the shared
 * value-over-title label and the category summary.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.SymeraAIAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.Utils;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Groups.Analytics.Controls;
using Nornetix.UI.Droid.Features.Groups.Analytics.SectionsControl;
using Nornetix.UI.Droid.Helpers;
using GradientDrawable = Android.Graphics.Drawables.GradientDrawable;

namespace Nornetix.UI.Droid.Features.Groups.Analytics;

/// <summary>
/// Fragment for the SymeraAI analytics section, exposed to navigation as an INavigationItemHost.
/// </summary>
public class SymeraAIAnalyticsFragment : ReactiveFragment<SymeraAIStatisticsViewModel>, INavigationItemHost
{
    /// <summary>
    /// Created once per fragment instance and never replaced, because the property has only a
    /// getter.
    /// </summary>
    public NavigationItem NavigationItem { get; } = new();

    /// <summary>
    /// The model is taken from the parent's TimeReport, so this fragment shares that instance with
    /// DailyGoalsCombinedStatisticsFragment instead of owning a separate one.
    /// </summary>
    public override SymeraAIStatisticsViewModel CreateModelInstance()
    {
        // This fragment must be hosted as a child of DailyGoalsCombinedStatisticsFragment.
        // Otherwise the 'as' cast yields null, and the '!' only quiets the compiler, so reading
        // ViewModel throws a NullReferenceException.
        return (ParentFragment as DailyGoalsCombinedStatisticsFragment)!.ViewModel.TimeReport;
    }

    /// <summary>
    /// Bindings are layered from the inside out. The inner content is built first, then the
    /// RefreshableView is bound as ILoadable and then as IChangeable, and last the outer
    /// TryAgainView is bound to the whole view model. All these bindings use the fragment's
    /// Subscriptions scope.
    /// </summary>
    public override View CreateView()
    {
        // The TryAgainView is the root view returned to the fragment; the refreshable content is
        // placed inside it as its Item.
        var symeraSettingsView = new TryAgainView(Context, Subscriptions);

        // The SectionItems initializer accepts both single views and nested SectionItems. That is
        // why the Categories.Select projection, which yields one SectionItems per category, can
        // sit between the plain spacers and views.
        symeraSettingsView.Item = new RefreshableView().With(x => x.Item = new SectionsView(Context,
            new SectionItems
            {
                16.Dp().OfSpace(),
                new RemainingTimeView()
                    .BehaviorFor(ViewModel.RemainingTime)
                    .Apply(Subscriptions),
                16.Dp().OfSpace(),
                new HeaderBoxView
                    {
                        Item = new AppCompatTextView(Context)
                            .Set("Daily Program Activity")
                            .ApplyStyle(HeaderStyle.Default.Title)
                    }
                    .ApplyStyle(HeaderStyle.Default.Background),
                new VerticalStackView
                    {
                        Items = new View[]
                        {
                            16.Dp().OfSpace(),
                            new AppCompatTextView(Context)
                                .Set("Average Daily Completion".ToUpperInvariant())
                                .ApplyStyle(SymeraAnalyticsStyle.Default.AverageTitle)
                                .WithRelativeFrame(x => x
                                    .WidthOfSelf()
                                    .HeightOfSelf()
                                    .CenterHorizontal()),
                            8.Dp().OfSpace(),
                            new ProgressView(166.Dp())
                                .SetAutomationId("total_progress")
                                .ApplyStyle(ProgressStyle.Green)
                                .BehaviorFor(ViewModel.AverageCompletion)
                                .Apply(Subscriptions)
                                .WithRelativeFrame(x => x
                                    .WidthOfSelf()
                                    .HeightOfSelf()
                                    .CenterHorizontal()),
                            16.Dp().OfSpace()
                        }
                    }
                    .ApplyStyle(ViewStyle.Box),
                new TotalTimeProgressView()
                    .BehaviorFor(ViewModel.AggregatedTimeProgress)
                    .Apply(Subscriptions)
                    .ApplyStyle(ViewStyle.Box),
                16.Dp().OfSpace(),
                new SendMessageButtonView()
                    .SetAutomationId("send_message_to_all")
                    .ApplyStyle(ButtonWithImageStyle.SendMessageStyle)
                    .BehaviorFor(ViewModel.SendToAll)
                    .Apply(Subscriptions)
                    .WithRelativeFrame(x => x
                        .WidthOfParent()
                        .HeightOfSelf()
                        .HorizontalMargin(16.Dp())),
                ViewModel.Categories.Select(category => new SectionItems
                {
                    new VerticalStackView
                    {
                        // Each category's header is a CollapseIndicatorView around a
                        // HeaderBoxView. Its row puts the formatted category name on the left and
                        // a small send-message button on the right, bound to that category's
                        // SendMessage.
                        Items = new View[]
                        {
                            16.Dp().OfSpace(),
                            new CollapseIndicatorView
                                {
                                    Item = new HeaderBoxView
                                    {
                                        Item = new RowLayoutView
                                        {
                                            Items = new RowLayoutView.Cells()
                                                .LeftCenterVertical(new AppCompatTextView(Context)
                                                    .Set(category.Category.ToFormattedString())
                                                    .ApplyStyle(HeaderStyle.Default.Title))
                                                .RightCenterVertical(new SendMessageButtonView()
                                                    .SetAutomationId("send_message_to_category")
                                                    .ApplyStyle(ButtonWithImageStyle.SendMessageSmallStyle)
                                                    .BehaviorFor(category.SendMessage)
                                                    .Apply(Subscriptions))
                                        }
                                    }
                                }
                                .ApplyStyle(HeaderStyle.Default.Background)
                        }
                    },
                    new SimilarItems()
                        .WithTemplate(() => new SymeraAIResidentInfoView())
                        .BindWith(() => category.Residents.ToArray(), x =>
                        {
                            // Each tuple pairs a view made by the template (Item1) with one
                            // resident view model (Item2) and a scope (Item3). The row binding is
                            // applied into that per-row scope, not into the fragment's
                            // Subscriptions. The residents come from the delegate above, which
                            // copies category.Residents into an array each time it is called.
                            x.Item1.BehaviorFor(x.Item2).Apply(x.Item3);
                        }),
                    new IfCollapsed(new View[]
                    {
                        new CategorySummaryView()
                            .SetAutomationId("category_summary")
                            .BehaviorFor(category.Summary)
                            .Apply(Subscriptions)
                    })
                }),
                32.Dp().OfSpace()
            },
            Subscriptions))
            .BehaviorFor(ViewModel.CastTo<ILoadable>())
            .Apply(Subscriptions)
            .BehaviorFor(ViewModel.CastTo<IChangeable>())
            .Apply(Subscriptions);
        
        // The TryAgainView is bound to the view model itself last, after all its content has been
        // bound.
        return symeraSettingsView
            .BehaviorFor(ViewModel)
            .Apply(Subscriptions);
    }

    /// <summary>
    /// One resident row: the resident's info in the centre, a fixed-width target/completed column,
    /// and a 60dp progress view at the far right. Tapping the row opens the resident's profile.
    /// </summary>
    public class SymeraAIResidentInfoView : RowLayoutView, IBindable<SymeraAIResidentInfoView, SymeraAIResidentViewModel>
    {
        /// <summary>
        /// All five child views are captured through As(out ...) while the constructor builds the
        /// layout, so they can be readonly and bound later in BehaviorFor.
        /// </summary>
        private readonly ProgressView progress;
        private readonly FrameLayout progressDetails;
        private readonly ResidentInfoView basicInfo;
        private readonly TimeProgressValueView target;
        private readonly TimeProgressValueView completed;

        public SymeraAIResidentInfoView(Context context = null!) : base(context.SelfOrCurrent())
        {
            this.SetAutomationId("symera_ai_resident_info");

            // The order matters. All sets every side to 16 and then Top is cleared to 0; swapping
            // the two statements would put the top padding back to 16.
            Paddings.All = 16; Paddings.Top = 0;
            Spacing = 16;

            // Layout cells: basicInfo is centred, the 80dp-wide column with target above completed
            // sits right of centre, and the 60×60 progress view is pinned at the right and centred
            // vertically.
            Items = new RowLayoutView.Cells()
                .Center(new ResidentInfoView().As(out basicInfo))
                .RightCenterVertical(new VerticalStackView
                    {
                        Spacing = 0.Dp(),
                            
                        Items = new View[]
                        {
                            new TimeProgressValueView("Target", LabelWithValueStyle.SmallRed).As(out target).SetAutomationId("target"),
                            4.Dp().OfSpace(Context),
                            new TimeProgressValueView("Completed", LabelWithValueStyle.SmallBlue).As(out completed).SetAutomationId("completed")
                        }
                }
                        .WithFrame(x => x
                            .Width(80.Dp())
                            .HeightOfSelf())
                        .As(out progressDetails))
                .Right(new ProgressView(60.Dp(), Context)
                    .As(out progress)
                    .SetAutomationId("progress")
                    .ApplyStyle(SymeraAIResidentItemStyle.Default.Progress),
                    x => x
                        .Width(60.Dp())
                        .Height(60.Dp())
                        .CenterVertical());
        }

        /// <summary>
        /// Binds one resident view model to this row. The lambda receives the model (vm), this view
        /// (v) and the binding scope (s), and every nested binding and subscription is tied to s.
        /// </summary>
        public BehaviorSet<SymeraAIResidentViewModel, SymeraAIResidentInfoView> BehaviorFor(
            SymeraAIResidentViewModel viewModel) =>
            new BehaviorSet<SymeraAIResidentViewModel, SymeraAIResidentInfoView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    v.basicInfo.BehaviorFor(viewModel.Info).Apply(s);
                    v.progressDetails.VisibleIf(vm.Progress.HasValue);
                    // The target and completed texts are copied once when the binding is applied;
                    // they are not observed for later changes, unlike the progress view.
                    v.target.Value = vm.TimeProgress.TotalTime;
                    v.completed.Value = vm.TimeProgress.SpentTime;
                    v.progress.BehaviorFor(vm.Progress).Apply(s);
                    // The click subscription is placed in scope s, so it is disposed together with
                    // the rest of this row's binding.
                    v
                        .ObserveClick()
                        .Subscribe(_ =>
                        {
                            vm.Info.NavigateToUserProfile();
                        })
                        .InScopeOf(s);
                });
    }

    /// <summary>
    /// Shows the total target and completed time side by side, split by a 1dp vertical line down
    /// the middle of a ConstraintLayout.
    /// </summary>
    public class TotalTimeProgressView : ConstraintLayout
    {
        private readonly TimeProgressValueView target;
        private readonly TimeProgressValueView completed;

        public TotalTimeProgressView(Context context = null!)
            : base(context.SelfOrCurrent())
        {
            {
                // This view is only an anchor: a 1dp-wide view, the parent's height, centred
                // horizontally. It is created first so the two labels below can be constrained
                // 16dp to its left and right.
                new View(Context)
                        .As(out View separatorPlaceholder)
                        .AddInto(
                            this,
                            x => x
                                .Width(1.Dp())
                                .HeightOfParent()
                                .CenterHorizontal());
                // The target label ends 16dp left of the anchor, with 16dp vertical margins that
                // set the height of the whole layout.
                new TimeProgressValueView("Target", LabelWithValueStyle.LargeRed)
                        .As(out target)
                        .SetAutomationId("total_time_target")
                        .AddInto(
                            this,
                            x => x
                                .WidthOfSelf()
                                .HeightOfSelf()
                                .TopToTopOfParent()
                                .BottomToBottomOfParent()
                                .MarginVertical(16.Dp())
                                .RightToLeftOf(separatorPlaceholder, 16.Dp()));
                // The completed label mirrors the target label and starts 16dp right of the
                // anchor.
                new TimeProgressValueView("Completed", LabelWithValueStyle.LargeBlue)
                        .As(out completed)
                        .SetAutomationId("total_time_completed")
                        .AddInto(
                            this,
                            x => x
                                .WidthOfSelf()
                                .HeightOfSelf()
                                .TopToTopOfParent()
                                .BottomToBottomOfParent()
                                .MarginVertical(16.Dp())
                                .LeftToRightOf(separatorPlaceholder, 16.Dp()));
                // The visible divider takes the box border colour. Its top and bottom are tied to
                // the parent, so it spans the height set by the labels.
                new View(Context)
                        .Make(x => x.Background = new ColorDrawable(ViewStyle.Box.BorderColor.Value.AndroidColor()))
                        .AddInto(
                            this,
                            x => x
                                .Width(1.Dp())
                                .TopToTopOfParent()
                                .BottomToBottomOfParent()
                                .CenterHorizontal());
            }
        }

        /// <summary>
        /// Each TimeProgress emitted by the observable rewrites both labels. The subscription ends
        /// when the binding's Subscriptions scope is disposed.
        /// </summary>
        public BehaviorSet<IObservable<TimeProgress>, TotalTimeProgressView> BehaviorFor(
            IObservable<TimeProgress> viewModel) =>
            new BehaviorSet<IObservable<TimeProgress>, TotalTimeProgressView>(viewModel, this)
                .With(x => x.ViewModel.Subscribe(vm =>
                {
                    x.View.completed.Value = vm.SpentTime;
                    x.View.target.Value = vm.TotalTime;
                })
                .InScopeOf(x.Subscriptions));
    }

    /// <summary>
    /// A value text at the top left with its title 4dp below it. Both texts are styled from the
    /// same LabelWithValueStyle, using its Value and Title parts.
    /// </summary>
    public class TimeProgressValueView : RelativeLayout
    {
        private readonly AppCompatTextView value;

        public TimeProgressValueView(string title, LabelWithValueStyle style, Context context = null!) : base(context.SelfOrCurrent())
        {
            // The text "0m 0s" is shown until the Value property is first set.
            new AppCompatTextView(Context)
                .Set("0m 0s")
                .As(out value)
                .ApplyStyle(style.Value)
                .AddInto(this, x => x
                    .WidthOfSelf()
                    .HeightOfSelf()
                    .AtLeftOfParent()
                    .AtTopOfParent());
            new AppCompatTextView(Context)
                .Set(title)
                .As(out AppCompatTextView titleView)
                .ApplyStyle(style.Title)
                .AddInto(this, x => x
                    .WidthOfSelf()
                    .HeightOfSelf()
                    .AtLeftOfParent()
                    .Below(value, 4.Dp()));
        }

        /// <summary>
        /// Reads and writes the displayed value text.
        /// </summary>
        public string Value
        {
            get => value.Text;
            // Inside a setter, 'value' is the incoming argument, so 'this.value' is needed to
            // reach the text-view field. In the getter, 'value' already means the field.
            set => this.value.Text = value;
        }
    }
    
    /// <summary>
    /// Summary row for a category: its title on the left and a 60dp progress view on the right,
    /// framed as a box.
    /// </summary>
    public class CategorySummaryView : RowLayoutView, IBindable<CategorySummaryView, PassCategoryAverageReportViewModel>
    {
        private readonly ProgressView progress;
        private readonly AppCompatTextView title;

        public CategorySummaryView(Context context = null!) : base(context.SelfOrCurrent())
        {
            Paddings.All = 16;
            Spacing = 16;

            Items = new RowLayoutView.Cells()
                .LeftCenterVertical(new AppCompatTextView(Context)
                    .As(out title)
                    .ApplyStyle(CategorySummaryStyle.Default.Title))
                .RightCenterVertical(new ProgressView(60.Dp(), Context)
                    .As(out progress)
                    .ApplyStyle(CategorySummaryStyle.Default.Progress)
                    .WithFrame(x => x
                        .WidthOfSelf()
                        .HeightOfSelf()
                        .VerticalMargin(16.Dp()))
                );
            
            // The box style is applied after Items are set, to the row itself rather than to any
            // child view.
            this.ApplyStyle(ViewStyle.Box);
        }

        public BehaviorSet<PassCategoryAverageReportViewModel, CategorySummaryView> BehaviorFor(
            PassCategoryAverageReportViewModel viewModel) =>
            new BehaviorSet<PassCategoryAverageReportViewModel, CategorySummaryView>(viewModel, this)
                .With((vm, v, s) =>
                {
                    // The title binding goes through BindTitle in scope s, and the progress
                    // binding uses the same scope, so both end together with this binding.
                    v.title.Behavior(vm.Title, s, new BindTitle());
                    v.progress.BehaviorFor(vm.Progress).Apply(s);
                });
    }
}
