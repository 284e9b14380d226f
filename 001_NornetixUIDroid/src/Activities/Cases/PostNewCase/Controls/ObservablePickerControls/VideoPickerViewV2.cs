using System;
using System.Reactive.Disposables;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls.PickerOperations;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls
{
    /// <summary>
    /// Video field of a screen hosted in a fragment: the picker (camera, gallery, files) while the
    /// field is empty, else the video's first frame with clear and edit controls. The results of
    /// the pickers come through a PickingInterceptorFragment added to the host fragment under the
    /// id, so the host activity needs no result handling. Tapping the frame edits the video.
    /// </summary>
    public class VideoPickerViewV2 : RelativeLayout
    {
        private readonly PickingInterceptorFragment interceptor;
        private readonly CompositeDisposable subscriptions;
        private readonly PickerV2Style style;
        private readonly ImageView currentImage;
        private readonly PickerView pickerView;
        private readonly AppCompatImageView cancel;
        private readonly EditIconView editIcon;
        /// <summary>
        /// No-op until BindWith replaces it; only the latest BindWith receives picks.
        /// </summary>
        private Action<string> notifyVideoSet = _ => { };
        private Action edit = () => { };

        public VideoPickerViewV2(int id, Fragment host, CompositeDisposable subscriptions, PickerV2Style style = null)
            : base(host.Context)
        {
            Id = id;
            this.subscriptions = subscriptions;
            this.style = style ?? PickerV2Style.Default;
            interceptor = PickingInterceptorFragment.For(host, id);

            currentImage = new ImageView(Context)
                .ApplyStyle(this.style)
                .AddInto(this, x => x.WidthOfParent().Height(152.Dp()));
            currentImage.SetScaleType(ImageView.ScaleType.FitCenter);
            // Takes the same slot as the frame; only one of the two shows at a time.
            pickerView = new PickerView(Context, subscriptions)
            {
                CameraTitle = Localizer.Localize("Shoot Video"),
                FilesTitle = Localizer.Localize("Choose File"),
                GalleryTitle = Localizer.Localize("Choose Video from Gallery"),
            }
                .WithStyle(this.style)
                .AddInto(this, x => x.WidthOfParent().Height(152.Dp()));
            editIcon = new EditIconView(Context)
                .AddInto(this, x => x.WidthOfSelf().HeightOfSelf().AtRightOfParent(16.Dp()).BottomToBottomOf(currentImage).MarginBottom(8.Dp()));

            currentImage.ObserveClick()
                .Subscribe(_ => edit())
                .InScopeOf(subscriptions);

            cancel = new AppCompatImageView(Context)
            {
                Visibility = ViewStates.Gone
            };
            cancel.SetColorFilter(ColorGuide.Silver.AndroidColor());
            cancel.SetImageResource(Resource.Drawable.close_x_day);
            cancel.SetScaleType(ImageView.ScaleType.Center);
            cancel.AddInto(this, x => x.Width(32.Dp()).Height(32.Dp()).AtRightOfParent().AtTopOfParent());
            cancel.ObserveClick()
                .Subscribe(_ => SetVideo(null))
                .InScopeOf(subscriptions);

            pickerView.SourceChosen
                .Subscribe(source =>
                {
                    switch (source)
                    {
                        case AttachmentSource.Camera:
                            interceptor.Capture(MediaStore.ActionVideoCapture);
                            break;

                        case AttachmentSource.Gallery:
                            interceptor.PickFromGallery("video/*");
                            break;

                        case AttachmentSource.FileSystem:
                            interceptor.PickFromFileSystem("video/*");
                            break;
                    }
                })
                .InScopeOf(subscriptions);

            interceptor.Picked
                .Subscribe(path => SetVideo(path))
                .InScopeOf(subscriptions);

            SetVideo(null, false);
        }

        /// <summary>
        /// A null path shows the picker, any other the video's first frame. notifyViewModel false is
        /// for changes that came from the view model, so they are not written back.
        /// </summary>
        private void SetVideo(string path, bool notifyViewModel = true)
        {
            var empty = path == null;
            editIcon.Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
            currentImage.Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
            cancel.Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
            pickerView.Visibility = empty ? ViewStates.Visible : ViewStates.Gone;

            if (!empty)
            {
                var side = Math.Max(pickerView.Height, 152.Dp().Px);
                currentImage.SetImageBitmap(ThumbnailUtils.CreateVideoThumbnail(new Java.IO.File(path), new Size(side, side), new CancellationSignal()));
            }

            if (notifyViewModel)
            {
                notifyVideoSet(path);
            }
        }

        public VideoPickerViewV2 BindWith(VideoPickerViewModel viewModel, CompositeDisposable subscriptions)
        {
            pickerView.BindWith(viewModel, subscriptions);

            viewModel.IsInvalid
                .Subscribe(isInvalid =>
                {
                    if (style.BackgroundColor.HasValue)
                    {
                        currentImage.Background = new Android.Graphics.Drawables.ColorDrawable(isInvalid ? CaseStyles.InvalidStateColor.WithAlpha(0.1f).AndroidColor() : style.BackgroundColor.Value.AndroidColor());
                    }
                })
                .InScopeOf(subscriptions);

            // Every non-empty video is an IFilePath (a picked or an edited one).
            viewModel.Value
                .Subscribe(video => SetVideo(video == null || video == IVideo.Empty ? null : video.CastTo<IFilePath>().Value, false))
                .InScopeOf(subscriptions);

            notifyVideoSet = path => viewModel.Set(path == null ? IVideo.Empty : new ResourceFile(path));
            edit = viewModel.Edit;

            return this;
        }
    }
}
