/*
 * Builds the poll import modal: a dialog header whose close calls ViewModel.Close, and a two-tab
 * body over a full-screen loading view shown while either import part is in progress. The first
 * tab takes a poll id, finds the poll and previews it above its import button; the second searches
 * case series inline, with results overlaid below the search field. Swiping is off, so tabs switch
 * only from the header, and both tabs' contents are built when Tabs is assigned.
 */
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Steps.Polls.Import;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    /// <summary>
    /// The polls step's import: a poll found by its id, previewed and imported, or the case linked
    /// to a case series; either import closes the modal.
    /// </summary>
    [NavigatableFragment(typeof(ImportPollViewModel))]
    public class ImportPollFragment : ReactiveFragment<ImportPollViewModel>
    {
        public override View CreateView()
        {
            // The two parts of the view model, one per tab; each also drives the loading view.
            var byId = ViewModel.ById;
            var fromCaseSeries = ViewModel.FromCaseSeries;

            // Each tab's factory ignores the context it is given and builds with the fragment's
            // Context.
            return new LayeredLayout(Context)
            {
                Background = new ColorDrawable(Android.Graphics.Color.White),
                Layers = new List<View>
                {
                    new ScreenLayout(Context)
                    {
                        // The title comes from a string resource, and the close action goes
                        // straight to ViewModel.Close.
                        Header = new DialogHeaderView(Context, Subscriptions, () => ViewModel.Close()) { Title = GetString(Resource.String.import_poll_title) },
                        Body = new PredefinedTabsLayout(Resource.Id.import_poll_pages, Context, Subscriptions)
                        {
                            HorizontalMargin = 16.Dp(),
                            SeparatorStyle = ViewStyle.Separator,
                            SwipeEnabled = false,
                            Tabs = new[]
                            {
                                ITab.New(byId.PollId.Title, _ => new ScrollLayout(Context)
                                {
                                    Item = new VerticalStackView(Context)
                                    {
                                        Spacing = 8.Dp(),
                                        Items = new List<View>
                                        {
                                            8.Dp().OfSpace(Context),
                                            new EditTextWithDescriptionView(Context, byId.PollId, FormItemStyle.RequiredInput, Subscriptions),
                                            new AppCompatButton(Context).BindWith(byId.FindButton, Subscriptions).ApplyStyle(ButtonStyle.Secondary),
                                            new FrameLayout(Context).Make(preview => byId.Preview.Subscribe(poll =>
                                            {
                                                // Each new Preview value clears the frame first, so
                                                // only the latest poll shows; a null value leaves
                                                // the frame empty.
                                                preview.RemoveAllViews();
                                                if (poll != null)
                                                    preview.AddView(new PollQuestionBriefInfoView(Context, poll, Subscriptions));
                                            }).InScopeOf(Subscriptions)),
                                            new AppCompatButton(Context).BindWith(byId.ImportButton, Subscriptions).ApplyStyle(ButtonStyle.Primary),
                                        }
                                    }
                                }),
                                ITab.New(fromCaseSeries.CaseSeries.Title, _ => new CompositeLayout(Context)
                                {
                                    Items = new IComposition[]
                                    {
                                        new VStack
                                        {
                                            // The list is evaluated in order, so the search field
                                            // is created and stored in caseSeries before the
                                            // Overlay below reads it as its anchor and as the
                                            // input for its results.
                                            Spacing = 8.Dp(),
                                            Items = new List<View>
                                            {
                                                8.Dp().OfSpace(Context),
                                                new AppCompatTextView(Context).Make(label =>
                                                {
                                                    // The label follows the current case series, and its
                                                    // text tracks Title.
                                                    fromCaseSeries.CurrentCaseSeries.Title.Subscribe(title => label.Text = title).InScopeOf(Subscriptions);
                                                    // Gone, not Invisible, so a hidden label takes no
                                                    // space in the stack.
                                                    fromCaseSeries.CurrentCaseSeries.IsVisible.Subscribe(visible => label.Visibility = visible ? ViewStates.Visible : ViewStates.Gone).InScopeOf(Subscriptions);
                                                }),
                                                new InlineSearchFieldView(Context).BindWith(fromCaseSeries.CaseSeries, Subscriptions).As(out var caseSeries),
                                                new AppCompatButton(Context).BindWith(fromCaseSeries.ImportButton, Subscriptions).ApplyStyle(ButtonStyle.Primary),
                                            }
                                        },
                                        new Overlay
                                        {
                                            Below = caseSeries,
                                            Item = new InlineLifeSearchResultsView<Nornetix.Core.Data.Cases.PostNewCase.CaseSeries>(Context, fromCaseSeries.CaseSeries, Subscriptions)
                                                .BindWithInput(caseSeries, Subscriptions)
                                        }
                                    }
                                }),
                            }
                        },
                        WithoutFooter = true
                    },
                    new FullScreenBlockWithTitleLoadingView(Context)
                        .ShowIfInProgress(byId, Subscriptions)
                        .ShowIfInProgress(fromCaseSeries, Subscriptions)
                }
            };
        }
    }
}
