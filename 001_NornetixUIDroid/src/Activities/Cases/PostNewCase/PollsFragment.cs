/*
 * Builds the polls step of the new-case flow as a view tree in code: three top-level tabs for
 * imported polls, custom poll editing and a review of the active polls, with a loading overlay
 * stacked on top. Every list and button binds to a member of PollsViewModel, and each binding is
 * registered in the fragment's Subscriptions, so all of them share that collection's lifetime. The
 * view model is not created here but taken from the parent PostNewCaseFragment's view model. This
 * fragment therefore only works as a child page of that fragment. Inside the review tab, a second
 * tab set shows the same ActivePolls either as a pager or as a reorderable list, and the list
 * sends each new order back through ApplyReordering.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Text;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Infrastructure.Localization;
using static Android.Resource;
using Attribute = Android.Resource.Attribute;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    /// <summary>
    /// A page of the PostNewCaseFragment pager, created by its StepsAdapter when the current step
    /// is a PollsViewModel.
    /// </summary>
    public class PollsFragment : BaseViewModelFragmentWithoutCleanup<PollsViewModel>
    {
        /// <summary>
        /// Builds the whole tree in one pass. Each tab supplies its content through a factory that
        /// takes one argument, which these factories ignore, and the nested review tabs name theirs
        /// g and h without using them either.
        /// </summary>
        public override View CreateView()
        {
            // Runs before any view is constructed, so that code below that reads the captured
            // context gets this fragment's Context.
            CurrentContext.Capture(Context);

            // Two layers: the tab set, then the blocking loading view, which ShowIfInProgress
            // displays only while the view model reports work in progress.
            return new LayeredLayout
            {
                Layers = new List<View>
                {
                    new PredefinedTabsLayout(2131362034, Context, Subscriptions)
                    {
                        // Both the outer and the inner tab sets turn swiping off. The same
                        // ViewModel.ContinueButton is bound in the footer of all three tabs, so
                        // its state and command are shared across them.
                        HorizontalMargin = 16.Dp(),
                        SeparatorStyle = ViewStyle.Separator,
                        SwipeEnabled = false,
                        Tabs = new[]
                        {
                            ITab.New(Localizer.Localize("Imported"), _ => new ScreenLayout(Context)
                            {
                                Header = new Nothing(Context),
                                Body = new DynamicTabsLayout<PollDetailsViewModel>(Context, Subscriptions)
                                {
                                    Source = ViewModel.ImportedPolls,
                                    Items = (vm, s) => new ScrollLayout(Context)
                                    {
                                        Item = new PollQuestionBriefInfoWithActivateIndicatorView(Context, vm, s)
                                    }
                                },
                                Footer = new VerticalStackView(Context)
                                {
                                    Spacing = 8.Dp(),
                                    Items = new View[]
                                    {
                                        new AppCompatButton(Context)
                                            .BindWith(ViewModel.ImportPollButton, Subscriptions)
                                            .ApplyStyle(ButtonStyle.Secondary),
                                        new AppCompatButton(Context)
                                            .BindWith(ViewModel.ContinueButton, Subscriptions)
                                            .ApplyStyle(ButtonStyle.Primary),
                                    }
                                }
                            }),

                            ITab.New(Localizer.Localize("Custom"), _ => new ScreenLayout(Context)
                            {
                                Header = new Nothing(Context),
                                Body = new ScrollLayout(Context)
                                {
                                    Item = new EditablePollCollectionView(Context, ViewModel, Subscriptions)
                                },
                                Footer = new VerticalStackView(Context)
                                {
                                    Spacing = 8.Dp(),
                                    Items = new View[]
                                    {
                                        new AppCompatButton(Context)
                                            .BindWith(ViewModel.SaveButton, Subscriptions)
                                            .ApplyStyle(ButtonStyle.PrimaryGreen),
                                        new AppCompatButton(Context)
                                            .BindWith(ViewModel.CancelButton, Subscriptions)
                                            .ApplyStyle(ButtonStyle.DangerousV2),
                                        new AppCompatButton(Context)
                                            .BindWith(ViewModel.ContinueButton, Subscriptions)
                                            .ApplyStyle(ButtonStyle.Primary),
                                    }
                                }
                            }),

                            ITab.New(Localizer.Localize("Review"), _ => new ScreenLayout(Context)
                            {
                                Header = new Nothing(Context),
                                Body = new PredefinedTabsLayout(2131362033, Context, Subscriptions)
                                {
                                    Header = (context, fields) => new TabsWithIconView(context, fields, Subscriptions),
                                    SeparatorStyle = ViewStyle.Separator,
                                    SwipeEnabled = false,
                                    Tabs = new[]
                                    {
                                        ITab.New(Localizer.Localize("Pager"), g => new DynamicTabsLayout<PollDetailsViewModel>(Context, Subscriptions, true)
                                        {
                                            Source = ViewModel.ActivePolls,
                                            Items = (vm, s) => new PollQuestionBriefInfoView(Context, vm, s)
                                        }),
                                        ITab.New(Localizer.Localize("List"), h =>
                                        {
                                            // The table lists ViewModel.ActivePolls, the same
                                            // source as the pager tab beside it, and builds a
                                            // PollViewCell for each row. Make attaches a handler
                                            // that passes each reordered item sequence to
                                            // ViewModel.ApplyReordering, and InScopeOf ties that
                                            // handler to Subscriptions so it ends with the other
                                            // bindings.
                                            var reorderableTable = new ReorderableTableView<PollDetailsViewModel>(Context, new TableViewConfig<PollDetailsViewModel>
                                            {
                                                Subscriptions = Subscriptions,
                                                Source = ViewModel.ActivePolls,
                                                CreateCell = () => new PollViewCell(Context, Subscriptions)
                                            })
                                            .Make(reorderableTable => reorderableTable.Reordered
                                                .Subscribe(items => ViewModel.ApplyReordering(items))
                                                .InScopeOf(Subscriptions));

                                            // The table fills the tab and leaves a 64 dp bottom
                                            // margin.
                                            return reorderableTable
                                                .WithFrame(a => a.WidthOfParent().HeightOfParent().MarginBottom(64.Dp()));
                                        }),
                                    }
                                },
                                Footer = new VerticalStackView(Context)
                                {
                                    Spacing = 8.Dp(),
                                    Items = new View[]
                                    {
                                        new AppCompatButton(Context)
                                            .BindWith(ViewModel.ContinueButton, Subscriptions)
                                            .ApplyStyle(ButtonStyle.Primary)
                                            .WithFrame(a => a.WidthOfParent().HeightOfSelf().MarginBottom(16.Dp())),
                                    }
                                }
                            })
                        }
                    },
                    new FullScreenBlockWithTitleLoadingView(Context).ShowIfInProgress(ViewModel, Subscriptions)
                }
            };
        }

        /// <summary>
        /// Returns the parent's existing child view model instead of making a new one, so this step
        /// edits the state that PostNewCaseViewModel holds.
        /// </summary>
        public override PollsViewModel CreateModelInstance()
        {
            // The as cast yields null when the parent is not a PostNewCaseFragment, and reading
            // .ViewModel on that null throws a NullReferenceException.
            return (ParentFragment as PostNewCaseFragment).ViewModel.Polls;
        }
    }
}
