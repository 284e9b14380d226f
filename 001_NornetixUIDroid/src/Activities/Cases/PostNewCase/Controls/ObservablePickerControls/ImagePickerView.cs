/*
 * Shows a single picked image, lets the user replace, edit or clear it, and keeps it in step with
 * a view model. While no image is set the camera, gallery and file picker row is shown; SetImage
 * swaps it for the preview, edit icon and cancel button, and swaps back when given null. Tapping
 * the preview opens an image editor, and the edited bitmap is written to a temporary file and
 * shown through SetImage. BindWith wires one of two view model kinds: changes coming from the view
 * model call SetImage without notifying, while user picks flow back through notifyImageSet.
 */
using System;
using System.IO;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using SkiaSharp;
using SkiaSharp.Views.Android;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls
{
    public class ImagePickerView : RelativeLayout
    {
        private readonly AppCompatActivity context;
        private readonly IObservable<IReactiveActivity.PickingResult>               pickingResult;
        private readonly IObservable<IReactiveActivity.GrantingPermissionsResult> requestPermissionsResult;
        private readonly CompositeDisposable subscriptions;
        private readonly AppCompatImageView currentImage;
        private readonly PickerView         pickerView;
        private readonly AppCompatImageView cancel;
        /// <summary>
        /// Full-size decoded bitmap of the shown image, kept for the editor; it is null whenever no
        /// image is set, and the preview click does nothing then.
        /// </summary>
        private          Bitmap             currentBitmap;
        private readonly EditIconView      editIcon;

        private readonly ViewStyle             style;
        /// <summary>
        /// Starts as a no-op, so picks made before BindWith reach no view model; each BindWith call
        /// replaces the previous delegate.
        /// </summary>
        private          Action<string>        notifyImageSet = _ => {};

        public ImagePickerView(
            AppCompatActivity context, 
            IObservable<IReactiveActivity.PickingResult> pickingResult, 
            IObservable<IReactiveActivity.GrantingPermissionsResult> requestPermissionsResult, 
            CompositeDisposable subscriptions, 
            ViewStyle customStyle = null)
            : base(context)
        {
            this.context = context;
            this.pickingResult = pickingResult;
            this.requestPermissionsResult = requestPermissionsResult;
            this.subscriptions = subscriptions;
            // Without a custom style the content picker style is used, and its background color
            // also drives the invalid tint in BindWith.
            style = customStyle ?? ViewStyle.ContentPicker;

            currentImage = new AppCompatImageView(context);
            currentImage.ApplyStyle(style);
            currentImage.SetScaleType(ImageView.ScaleType.FitCenter);
            // The preview and the picker row get the same width and 152 dp height in this
            // RelativeLayout, so SetImage toggles visibility to decide which one is seen.
            currentImage.AddInto(this, x => x.WidthOfParent().Height(152.Dp()));

            pickerView = new PickerView(context, subscriptions)
            {
                Background = new ColorDrawable(Color.White),
                CameraTitle = "Take Photo".Localize(),
                FilesTitle = "Choose File".Localize(),
                GalleryTitle = "Choose Image from Gallery".Localize()
            };
            pickerView.AddInto(this, x => x.WidthOfParent().Height(152.Dp()));

            editIcon = new EditIconView(context);
            editIcon.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().AtRightOfParent(16.Dp()).BottomToBottomOf(currentImage).MarginBottom(8.Dp()));
            currentImage.ObserveClick()
                .Subscribe(_ =>
                {
                    // Guarding on the bitmap rather than on visibility keeps taps on the empty
                    // transparent preview from opening the editor.
                    if (currentBitmap is not null)
                    {
                        // As(out p) captures the parameter object being pushed so its Result
                        // stream can be subscribed to below.
                        ObjectFactory
                            .Instance
                            .Get<INavigationService>()
                            .Push<ImageEditorViewModel>(new ImageEditorViewModel.Parameters { HasParameters = true, Image = currentBitmap.ToSKBitmap() }.As(out ImageEditorViewModel.Parameters p));

                        p.Result
                            .Subscribe(bitmap =>
                            {
                                // Each edit gets a fresh temporary file name, and SetImage
                                // notifies by default, so the view model receives the new file
                                // path rather than the original one.
                                var pathForCroppedImage = IFolderPath.Temporary.GetFilePath(new TempFileName());
                                bitmap
                                .ToBitmap()
                                .Save(pathForCroppedImage)
                                .FailSafe()
                                .Invoke();
                                SetImage(pathForCroppedImage.Value);
                            })
                            .InScopeOf(subscriptions);
                    }
                })
                .InScopeOf(subscriptions);

            cancel = new AppCompatImageView(context)
            {
                Visibility = ViewStates.Gone
            };
            cancel.SetColorFilter(ColorGuide.Silver.AndroidColor());
            cancel.SetImageResource(Resource.Drawable.close);
            cancel.SetScaleType(ImageView.ScaleType.Center);
            cancel.AddInto(this, x => x.Width(32.Dp()).Height(32.Dp()).AtRightOfParent().AtTopOfParent());
            // Clearing passes null, which resets the view and, through notifyImageSet, sets the
            // bound view model to its empty value.
            cancel.ObserveClick()
                .Subscribe(_ => SetImage(null))
                .InScopeOf(subscriptions);

            pickerView.SourceChosen.Subscribe(source =>
            {
                // Source values other than the three handled here are ignored.
                switch (source)
                {
                    case AttachmentSource.Camera:
                        UseCamera();
                        break;
                    case AttachmentSource.Gallery:
                        UseGallery();
                        break;
                    case AttachmentSource.FileSystem:
                        UseFileSystem();
                        break;
                }
            }).InScopeOf(subscriptions);
        }

        /// <summary>
        /// Each choice adds a new subscription to the constructor's disposable, so results are
        /// delivered to SetImage with notification on.
        /// </summary>
        private void UseGallery()
        {
            context
                .ObservePickingImageFromGallery(pickingResult, requestPermissionsResult)
                .Subscribe(x => SetImage(x, true))
                .InScopeOf(subscriptions);
        }

        private void UseCamera()
        {
            context
                .ObservePickingImageFromCamera(pickingResult)
                .Subscribe(x => SetImage(x, true))
                .InScopeOf(subscriptions);
        }

        private void UseFileSystem()
        {
            context
                .ObservePickingImageFromFileSystem(pickingResult)
                .Subscribe(x => SetImage(x, true))
                .InScopeOf(subscriptions);
        }

        /// <summary>
        /// A null path resets the control to its picker state; any other path is decoded from disk
        /// and shown. notifyViewModel is false when the change came from the view model, so the
        /// value is not written back to it.
        /// </summary>
        private void SetImage(string path, bool notifyViewModel = true)
        {
            if (path is null)
            {
                editIcon.Visibility = ViewStates.Gone;
                currentImage.SetImageDrawable(new ColorDrawable(Color.Transparent));
                cancel.Visibility = ViewStates.Gone;
                pickerView.Visibility = ViewStates.Visible;
                currentBitmap = null;
            }
            else
            {
                editIcon.Visibility = ViewStates.Visible;
                // The full bitmap is kept for editing, while the preview gets a copy scaled to 152
                // dp in pixels keeping its aspect ratio.
                currentBitmap = new BitmapFromPath(path).As(out BitmapFromPath bitmapFromPath).Bitmap;
                currentImage.SetImageBitmap(new ScaledBitmapMaintainingAspectRatio(bitmapFromPath, 152.Dp().Px).Bitmap);
                cancel.Visibility = ViewStates.Visible;
                pickerView.Visibility = ViewStates.Gone;
            }

            if (notifyViewModel)
            {
                notifyImageSet(path);
            }
        }

        public ImagePickerView BindWith(FilePickerViewModel viewModel, CompositeDisposable subscriptions)
        {
            pickerView.BindWith(viewModel, subscriptions);
            // The invalid tint only applies when the style defines a background color; otherwise
            // the preview background is left as is.
            viewModel.IsInvalid.Subscribe(isInvalid =>
            {
                if (style.BackgroundColor.HasValue)
                {
                    currentImage.Background = new ColorDrawable(isInvalid ? CaseStyles.InvalidStateColor.WithAlpha(0.1f).AndroidColor() : style.BackgroundColor.Value.AndroidColor());
                }
            })
            .InScopeOf(subscriptions);
            // For this view model only the empty value is reflected, clearing the control;
            // non-empty values set on the view model are not displayed here.
            viewModel.Value.Subscribe(file =>
            {
                if (file == IFile.Empty)
                {
                    SetImage(null, false);
                }
            })
            .InScopeOf(subscriptions);

            // User picks become a PickedFile in the view model's folder; a null path becomes
            // IFile.Empty.
            notifyImageSet = image =>
            {
                if (image is null)
                {
                    viewModel.Set(IFile.Empty);
                    return;
                }

                viewModel.Set(new PickedFile(image, viewModel.FolderPath));
            };

            return this;
        }

        public ImagePickerView BindWith(FieldViewModel<IImage> viewModel, CompositeDisposable subscriptions)
        {
            pickerView.BindWith(viewModel, subscriptions);
            viewModel.IsInvalid.Subscribe(isInvalid =>
            {
                if (style.BackgroundColor.HasValue)
                {
                    currentImage.Background = new ColorDrawable(isInvalid ? CaseStyles.InvalidStateColor.WithAlpha(0.1f).AndroidColor() : style.BackgroundColor.Value.AndroidColor());
                }
            })
            .InScopeOf(subscriptions);

            // Unlike the file view model, every non-empty value is shown, which assumes the image
            // also implements IFilePath for the cast to succeed.
            viewModel.Value.Subscribe(file =>
                {
                    if (file == IImage.Empty)
                    {
                        SetImage(null, false);
                        return;
                    }

                    SetImage(file.CastTo<IFilePath>().Value, false);
                })
                .InScopeOf(subscriptions);
            
            // Picked paths are wrapped in a ResourceFile, and a null path becomes IImage.Empty.
            notifyImageSet = image =>
            {
                if (image is null)
                {
                    viewModel.Set(IImage.Empty);
                    return;
                }

                viewModel.Set(new ResourceFile(image));
            };

            return this;
        }
    }
}
