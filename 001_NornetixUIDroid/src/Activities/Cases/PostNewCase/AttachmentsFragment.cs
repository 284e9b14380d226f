/*
 * Builds the attachments step of the post-new-case wizard entirely in code, as a composite layout
 * holding a two-tab layout. Each tab stacks a picker bound to the matching picker view model, its
 * metadata form and the uploaded items list, with the three wizard buttons as its footer. The
 * pickers get pick and permission results through the hosting activity's IReactiveActivity
 * streams. Every binding is added to the fragment's Subscriptions, and the selected tab index is
 * pushed into the view model as SelectedSubtab.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
    /// <summary>
    /// The attachments step of the post-new-case wizard: an Image and a Video tab, each with its
    /// picker and metadata form, and the Save, Cancel and Continue buttons below.
    /// </summary>
    public class AttachmentsFragment : BaseViewModelFragmentWithoutCleanup<AttachmentsViewModel>
    {
        public override View CreateView()
        {
            CurrentContext.Capture(Context);

            // The pickers start their picks on the hosting activity, which reports the results.
            var activity = (AppCompatActivity)Activity;
            // Both casts throw InvalidCastException unless the host is an AppCompatActivity that
            // also implements IReactiveActivity.
            var host = (IReactiveActivity)Activity;

            var layout = new CompositeLayout(Context)
            {
                Items = new List<IComposition>
                {
                    new FullScreen
                    {
                        // The tab layout gets an id and the fragment's subscriptions. The As(out
                        // var tabs) call below keeps a reference to it so its CurrentTab stream
                        // can be observed after the layout is built.
                        Item = new PredefinedTabsLayout(Resource.Id.attachments_tabs, Context, Subscriptions)
                        {
                            HorizontalMargin = 16.Dp(),
                            SeparatorStyle = ViewStyle.Separator,
                            Tabs = new[]
                            {
                                ITab.New(Localizer.Localize("Images"), _ => new ScreenLayout(Context)
                                {
                                    Header = new Nothing(Context),
                                    Body = new ScrollLayout(Context)
                                    {
                                        Item = new VerticalStackView(Context)
                                        {
                                            Spacing = 8.Dp(),
                                            Items = new View[]
                                            {
                                                new ImagePickerView(activity, host.PickingResults, host.GrantingPermissionsResults, Subscriptions)
                                                    .BindWith(ViewModel.ImagePicker, Subscriptions),
                                                new ImageMetadataView(Context, ViewModel.ImageMetadata, Subscriptions, ChildFragmentManager),
                                                new UploadedItemsView(Context, ViewModel.UploadedItems, Subscriptions),
                                            }
                                        }
                                    },
                                    Footer = Buttons()
                                }),
                                ITab.New(Localizer.Localize("Videos"), _ => new ScreenLayout(Context)
                                {
                                    Header = new Nothing(Context),
                                    Body = new ScrollLayout(Context)
                                    {
                                        Item = new VerticalStackView(Context)
                                        {
                                            Spacing = 8.Dp(),
                                            Items = new View[]
                                            {
                                                new VideoPickerView(activity, host.PickingResults, host.GrantingPermissionsResults, Subscriptions)
                                                    .BindWith(ViewModel.VideoPicker, Subscriptions),
                                                new VideoMetadataView(Context, ViewModel.VideoMetadata, Subscriptions, ChildFragmentManager),
                                                new UploadedItemsView(Context, ViewModel.UploadedItems, Subscriptions),
                                            }
                                        }
                                    },
                                    Footer = Buttons()
                                }),
                            }
                        }
                        .As(out var tabs)
                    },
                }
            };

            // The selected tab decides whether Save uploads the image or the video.
            tabs.CurrentTab
                .Subscribe(index => ViewModel.SelectedSubtab = (AttachmentsViewModel.SubTab)index)
                .InScopeOf(Subscriptions);

            // The tab index is cast straight to SubTab, so the tab order (Images first, Videos
            // second) must match that enum's order.
            return layout;
        }

        /// <summary>
        /// Each call builds new button views, so each tab has its own three buttons, all bound to
        /// the same SaveButton, CancelButton and ContinueButton of the view model.
        /// </summary>
        private View Buttons() =>
            new VerticalStackView(Context)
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
            };

        /// <summary>
        /// The images and videos uploaded so far, in a group per procedure stage, each with its
        /// preview, title, description and Edit (the image's or video's editor).
        /// </summary>
        public class UploadedItemsView : VerticalStackView
        {
            /// <summary>
            /// Each tab builds its own instance over the same UploadedItemsViewModel, so the
            /// uploaded list appears in both tabs.
            /// </summary>
            public UploadedItemsView(Context context, UploadedItemsViewModel viewModel, CompositeDisposable subscriptions) : base(context)
            {
                Spacing = 8.Dp();
                // There are two levels of binding. The outer one makes a titled stack per group,
                // with that group's bindings in groupScope. The inner one adds a stack per item,
                // whose title, description, preview and Edit bindings go into the item scope s.
                // Title and description texts are set through OnMainThread.
                this.BindWith(viewModel.Items, (group, groupScope) => new VerticalStackView(context)
                    {
                        Spacing = 8.Dp(),
                        Items = new View[]
                        {
                            new AppCompatTextView(context).ApplyStyle(FormItemStyle.OptionalFieldTitle).BindWith(group.Title),
                        }
                    }
                    .BindWith(group.Items, (item, s) => new VerticalStackView(context)
                    {
                        Spacing = 4.Dp(),
                        Items = new View[]
                        {
                            new AppCompatImageView(context)
                                .Make(x => x.ApplyStyle(UploadedAttachmentStyle.Default.Image))
                                .Make(x => x.SetScaleType(ImageView.ScaleType.FitCenter))
                                .BindWith(item.ContentUri, s)
                                .WithFrame(x => x.WidthOfParent().Height(96.Dp())),
                            new AppCompatTextView(context)
                                .ApplyStyle(UploadedAttachmentStyle.Default.Title)
                                .Make(x => item.Title.OnMainThread().Subscribe(title => x.Text = title).InScopeOf(s)),
                            new AppCompatTextView(context)
                                .ApplyStyle(FormItemStyle.FieldSubtitle)
                                .Make(x => item.Description.OnMainThread().Subscribe(description => x.Text = description).InScopeOf(s)),
                            new AppCompatButton(context)
                                .ApplyStyle(ButtonStyle.Secondary)
                                .BindWith(item.Edit, s)
                                .BindWith(Localizer.Localize("Edit")),
                        }
                    }, groupScope), subscriptions);
            }
        }

        /// <summary>
        /// The view model is taken from the parent wizard, so this fragment only works when hosted
        /// by PostNewCaseFragment.
        /// </summary>
        public override AttachmentsViewModel CreateModelInstance()
        {
            // With any other parent, the as cast yields null and reading ViewModel throws
            // NullReferenceException. The returned Attachments object is the one held by the
            // parent wizard's view model.
            return (ParentFragment as PostNewCaseFragment).ViewModel.Attachments;
        }
    }
}
