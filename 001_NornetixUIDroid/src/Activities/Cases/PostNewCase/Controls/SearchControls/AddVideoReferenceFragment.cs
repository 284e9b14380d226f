/*
 * Builds the screen for attaching a video reference: a white layout with a dialog header and a
 * body of four tabs, one per video-source property on the view model. Three tabs pair an inline
 * search field with a live result list bound to the same property. The fourth lets the user pick a
 * recording, add an optional title and description, and trigger Upload. Every binding is
 * registered in the fragment's Subscriptions. The header's close button and each search field's
 * auto-back callback all end in ViewModel.Close().
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.SearchControls;

[NavigatableFragment(typeof(AddVideoReferenceViewModel), HostInActivity = true)]
public class AddVideoReferenceFragment : ReactiveFragment<AddVideoReferenceViewModel> {
    public override View CreateView() {
        return new ScreenLayout {
            Background = new ColorDrawable(global::Android.Graphics.Color.White),
            HorizontalMargin = 16.Dp(),
            Header = new DialogHeaderView(() => ViewModel.Close()) { Title = "Add Reference" },
            Body = new PredefinedTabsLayoutV2(Resource.Layout.add_video_reference_fragment, withScrollable: false) {
                Tabs = new[] {
                    ITab.New(ViewModel.QuataviaVideo, context => new ScreenLayout() {
                        Header = new InlineSearchFieldView(Context)
                            .WithStyle(ProcedureDetailsStyle.Default.TechniqueId)
                            .BindWith(ViewModel.QuataviaVideo, Subscriptions)
                            .BindAutoBackWhenValueIsSet(ViewModel.QuataviaVideo, Subscriptions, () => ViewModel.Close()),
                        Body = new InlineLifeSearchResultsView<Core.Data.Videos.VideoBrief>(Context, ViewModel.QuataviaVideo, Subscriptions) {
                            CreateItem = () => new ViewWithViewModel<PollsControls.VideoCardView, Core.Data.Videos.VideoBrief>(() => new PollsControls.VideoCardView(Context), (v, vm) => v.Bind(vm)),
                        },
                        WithoutFooter = true
                    }),
                    ITab.New(ViewModel.YoutubeVideo, context => new ScreenLayout(Context) {
                        Header = new InlineSearchFieldView(Context)
                            .WithStyle(ProcedureDetailsStyle.Default.TechniqueId)
                            .BindWith(ViewModel.YoutubeVideo, Subscriptions)
                            .BindAutoBackWhenValueIsSet(ViewModel.YoutubeVideo, Subscriptions, () => ViewModel.Close()),
                        Body = new InlineLifeSearchResultsView<Core.Data.Cases.PostNewCase.ExternalVideoDetails>(Context, ViewModel.YoutubeVideo, Subscriptions) {
                            CreateItem = () => new ViewWithViewModel<PollsControls.VideoCardView, Core.Data.Cases.PostNewCase.ExternalVideoDetails>(() => new PollsControls.VideoCardView(Context), (v, vm) => v.Bind(vm)),
                        },
                        WithoutFooter = true
                    }),
                    ITab.New(ViewModel.VimeoVideo, context => new ScreenLayout(Context) {
                        Header = new InlineSearchFieldView(Context)
                            .WithStyle(ProcedureDetailsStyle.Default.TechniqueId)
                            .BindWith(ViewModel.VimeoVideo, Subscriptions)
                            .BindAutoBackWhenValueIsSet(ViewModel.VimeoVideo, Subscriptions, () => ViewModel.Close()),
                        Body = new InlineLifeSearchResultsView<Core.Data.Cases.PostNewCase.ExternalVideoDetails>(Context, ViewModel.VimeoVideo, Subscriptions) {
                            CreateItem = () => new ViewWithViewModel<PollsControls.VideoCardView, Core.Data.Cases.PostNewCase.ExternalVideoDetails>(() => new PollsControls.VideoCardView(Context), (v, vm) => v.Bind(vm)),
                        },
                        WithoutFooter = true
                    }),
                    ITab.New(ViewModel.UploadedVideo, context => new ScrollLayout {
                        Item = new VerticalStackView(Context) {
                            Spacing = 8.Dp(),
                            Items = new List<View> {
                                new VideoPickerViewV2(Resource.Layout.recording_picker_v2_interceptor, this, Subscriptions, null).BindWith(ViewModel.UploadedVideo, Subscriptions),
                                new EditTextWithDescriptionView(Context, ViewModel.Title, FormItemStyle.OptionalInput, Subscriptions),
                                new EditTextMultilineWithDescriptionView(Context, ViewModel.Description, FormItemStyle.OptionalInput, Subscriptions, maxChars: 250),
                                new AndroidX.AppCompat.Widget.AppCompatButton(Context)
                                    .ApplyStyle(ButtonStyle.Primary)
                                    .BindWith(ViewModel.Upload, Subscriptions)
                            },
                        }
                    })
                }
            },
            WithoutFooter = true
        };
    }
}
