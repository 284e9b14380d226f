using System;
using System.Reactive.Disposables;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls.PickerOperations;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Images;

/// <summary>
/// Image field of a screen hosted in a fragment, as VideoPickerViewV2 is for videos: the picker
/// (camera, gallery, files) while the field is empty, else the image with clear and edit controls.
/// The results of the pickers come through a PickingInterceptorFragment added to the host fragment
/// under the id. Tapping the image edits it; a loader covers the view while the field is busy.
/// </summary>
public class ImagePickerViewV2 : RelativeLayout
{
    private readonly PickingInterceptorFragment interceptor;
    private readonly PickerV2Style style;
    private readonly AppCompatImageView currentImage;
    private readonly PickerView pickerView;
    private readonly AppCompatImageView cancel;
    private readonly EditIconView editIcon;
    /// <summary>
    /// No-op until BindWith replaces it; only the latest BindWith receives picks.
    /// </summary>
    private Action<string> notifyImageSet = _ => { };
    private Action edit = () => { };

    public ImagePickerViewV2(int id, Fragment host, CompositeDisposable subscriptions, PickerV2Style style = null)
        : base(host.Context)
    {
        Id = id;
        this.style = style ?? PickerV2Style.Default;
        interceptor = PickingInterceptorFragment.For(host, id);

        currentImage = new AppCompatImageView(Context)
            .ApplyStyle(this.style)
            .AddInto(this, x => x.WidthOfParent().Height(152.Dp()));
        currentImage.SetScaleType(ImageView.ScaleType.FitCenter);
        // Takes the same slot as the image; only one of the two shows at a time.
        pickerView = new PickerView(Context, subscriptions)
        {
            CameraTitle = Localizer.Localize("Take Photo"),
            FilesTitle = Localizer.Localize("Choose File"),
            GalleryTitle = Localizer.Localize("Choose Image from Gallery"),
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
            .Subscribe(_ => SetImage(null))
            .InScopeOf(subscriptions);

        pickerView.SourceChosen
            .Subscribe(source =>
            {
                switch (source)
                {
                    case AttachmentSource.Camera:
                        interceptor.Capture(MediaStore.ActionImageCapture);
                        break;

                    case AttachmentSource.Gallery:
                        interceptor.PickFromGallery("image/*");
                        break;

                    case AttachmentSource.FileSystem:
                        interceptor.PickFromFileSystem("image/*");
                        break;
                }
            })
            .InScopeOf(subscriptions);

        interceptor.Picked
            .Subscribe(path => SetImage(path))
            .InScopeOf(subscriptions);

        SetImage(null, false);
    }

    /// <summary>
    /// A null path shows the picker, any other the image scaled to the 152 dp row. notifyViewModel
    /// false is for changes that came from the view model, so they are not written back.
    /// </summary>
    private void SetImage(string path, bool notifyViewModel = true)
    {
        var empty = path == null;
        editIcon.Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
        currentImage.Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
        cancel.Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
        pickerView.Visibility = empty ? ViewStates.Visible : ViewStates.Gone;

        if (empty)
            currentImage.SetImageDrawable(new ColorDrawable(Color.Transparent));
        else
            currentImage.SetImageBitmap(new ScaledBitmapMaintainingAspectRatio(new BitmapFromPath(path), 152.Dp().Px).Bitmap);

        if (notifyViewModel)
        {
            notifyImageSet(path);
        }
    }

    public ImagePickerViewV2 BindWith(ImagePickerViewModel viewModel, CompositeDisposable subscriptions)
    {
        pickerView.BindWith(viewModel, subscriptions);

        viewModel.IsInvalid
            .Subscribe(isInvalid =>
            {
                if (style.BackgroundColor.HasValue)
                {
                    currentImage.Background = new ColorDrawable(isInvalid ? CaseStyles.InvalidStateColor.WithAlpha(0.1f).AndroidColor() : style.BackgroundColor.Value.AndroidColor());
                }
            })
            .InScopeOf(subscriptions);

        // A picked image is a file; an edited one is written to a file to be shown.
        viewModel.Value
            .Subscribe(image => SetImage(image == null || image == IImage.Empty ? null : new PathForImage(image).Value, false))
            .InScopeOf(subscriptions);

        viewModel.IsBusy
            .ShowLoader(this, () => new FullScreenBlockLoadingView(Context, 0.3f))
            .InScopeOf(subscriptions);

        notifyImageSet = path => viewModel.Set(path == null ? IImage.Empty : new ResourceFile(path));
        edit = viewModel.Edit;

        return this;
    }
}
