/*
 * Builds the screen for choosing or uploading a video attachment as one tabbed layout over
 * AddVideoViewModel. It has four tabs in this order: three search tabs and an upload tab. The
 * search tabs read ViewModel.MultiselectQuataviaVideo, MultiselectYoutubeVideo and
 * MultiselectVimeoVideo. Each shows an inline search field and a multiselect result list of
 * VideoCardView items. The upload tab holds a video picker, optional title and description inputs,
 * and an Attach button. Every binding is registered in the fragment's Subscriptions, so views and
 * view model stay linked until that collection is disposed.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;
using SearchControls = Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Services.KeepModelAlive;
using Java.Lang;
using System.Collections.Generic;
using System.Reactive.Disposables;
using static Android.Content.PM.PackageManager;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Videos
{
    /// <summary>
    /// The view model type named here is the same AddVideoViewModel that the ReactiveFragment base
    /// is typed with, which is what CreateView reads through ViewModel.
    /// </summary>
    [NavigatableFragment(typeof(AddVideoViewModel), HostInActivity = true)]
    [KeepModelAlive]
    public class AddVideoFragment : ReactiveFragment<AddVideoViewModel>, INavigationItemHost
    {
        #region NavigationItemHost
        /// <summary>
        /// A fresh, unconfigured NavigationItem is created per fragment instance to satisfy
        /// INavigationItemHost; nothing in this class changes it afterwards.
        /// </summary>
        public NavigationItem NavigationItem { get; } = new NavigationItem();
        #endregion

        /// <summary>
        /// ViewModel is read while the tree is built, so it must already be assigned before
        /// CreateView is called. Each call creates new views and adds new bindings to
        /// Subscriptions.
        /// </summary>
        public override View CreateView()
        {
            // The three search tabs share one shape, and only the model and result type change:
            // VideoBrief for the first tab, ExternalVideoDetails for YouTube and Vimeo. CreateItem
            // builds a new VideoCardView for each result row and binds the row's model to it. Each
            // tab factory ignores its argument, so content depends only on the captured ViewModel.
            // The upload tab sits in a ScrollLayout, so its stacked inputs stay reachable when
            // they exceed the screen height. It uses 8dp spacing and 16dp side margins, matching
            // the 16dp header margin.
            return new PredefinedTabsLayoutV2(2131361802, false)
            {
                HeaderHorizontalMargin = 16.Dp(),
                Tabs = new[]
                {
                    ITab.New(ViewModel.MultiselectQuataviaVideo.SearchField, _ => new ScreenLayout
                    {
                        Header = new InlineSearchFieldView(Context)
                            .WithStyle(ProcedureDetailsStyle.Default.TechniqueId)
                            .BindWith(ViewModel.MultiselectQuataviaVideo.SearchField, Subscriptions),
                        Body = new SearchControls.MultiselectInlineLifeSearchResultsView<VideoBrief>(Context, ViewModel.MultiselectQuataviaVideo, Subscriptions)
                        {
                            CreateItem = () =>
                                new SearchControls.ViewWithViewModel<VideoCardView, VideoBrief>(
                                    () => new VideoCardView(Context),
                                    (v, vm) => v.Bind(vm))
                        },
                        WithoutFooter = true
                    }),
                    ITab.New(ViewModel.MultiselectYoutubeVideo.SearchField, _ => new ScreenLayout(Context)
                    {
                        Header = new InlineSearchFieldView(Context)
                            .WithStyle(ProcedureDetailsStyle.Default.TechniqueId)
                            .BindWith(ViewModel.MultiselectYoutubeVideo.SearchField, Subscriptions),
                        Body = new SearchControls.MultiselectInlineLifeSearchResultsView<ExternalVideoDetails>(Context, ViewModel.MultiselectYoutubeVideo, Subscriptions)
                        {
                            CreateItem = () =>
                                new SearchControls.ViewWithViewModel<VideoCardView, ExternalVideoDetails>(
                                    () => new VideoCardView(Context),
                                    (v, vm) => v.Bind(vm))
                        },
                        WithoutFooter = true
                    }),
                    ITab.New(ViewModel.MultiselectVimeoVideo.SearchField, _ => new ScreenLayout(Context)
                    {
                        Header = new InlineSearchFieldView(Context)
                            .WithStyle(ProcedureDetailsStyle.Default.TechniqueId)
                            .BindWith(ViewModel.MultiselectVimeoVideo.SearchField, Subscriptions),
                        Body = new SearchControls.MultiselectInlineLifeSearchResultsView<ExternalVideoDetails>(Context, ViewModel.MultiselectVimeoVideo, Subscriptions)
                        {
                            CreateItem = () =>
                                new SearchControls.ViewWithViewModel<VideoCardView, ExternalVideoDetails>(
                                    () => new VideoCardView(Context),
                                    (v, vm) => v.Bind(vm))
                        },
                        WithoutFooter = true
                    }),
                    ITab.New(ViewModel.UploadedVideo, _ => new ScrollLayout
                    {
                        Item = new VerticalStackView(Context)
                        {
                            HorizontalMargin = 16.Dp(),
                            Spacing = 8.Dp(),
                            Items = new List<View>
                            {
                                new VideoPickerViewV2(2131361824, this, Subscriptions)
                                    .BindWith(ViewModel.UploadedVideo, Subscriptions),
                                new EditTextWithDescriptionView(Context, ViewModel.CustomVideoTitle, FormItemStyle.OptionalInput, Subscriptions),
                                new EditTextMultilineWithDescriptionView(Context, ViewModel.Description, FormItemStyle.OptionalInput, Subscriptions),
                                new AppCompatButton(Context)
                                    .ApplyStyle(ButtonStyle.Primary)
                                    .BindWith(ViewModel.Attach, Subscriptions)
                            }
                        }
                    })
                }
            };
        }
    }
}
