/*
 * An Android layout that lets the user pick one video from the camera, gallery or file system,
 * shows a thumbnail of it and keeps a bound view model in step. The source chosen in the picker
 * starts an ObservablePicker flow, and the path it returns goes to SetVideo. SetVideo swaps the
 * picker for the thumbnail, edit icon and cancel button, and swaps back when the path is null.
 * Tapping the thumbnail opens a video editor, and the edited path also goes back through SetVideo.
 * One of the BindWith overloads connects a view model; until then, picked paths reach no model.
 */
using System;
using System.Reactive.Disposables;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Environment = Android.OS.Environment;
using Nornetix.UI.iPhone.ViewControllers.Cases.PostNewCase.Utils;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.CrossCutting;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using Nornetix.CrossCutting.Logging;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ObservablePickerControls;

namespace Nornetix.UI.Droid.Extensions
{
	public class VideoPickerView : RelativeLayout
	{
		private readonly AppCompatActivity context;
		private readonly IObservable<IReactiveActivity.PickingResult> pickingResult;
		private readonly IObservable<IReactiveActivity.GrantingPermissionsResult> requestPermissionsResult;
		private readonly CompositeDisposable subscriptions;
		private readonly ImageView currentImage;
		private readonly PickerView pickerView;
		private readonly AppCompatImageView cancel;
		private readonly EditIconView editIcon;
		/// <summary>
		/// A null value means no video is set. The thumbnail click handler checks it, so a tap does
		/// nothing while the view is empty.
		/// </summary>
		private string currentVideoPath;
		/// <summary>
		/// Starts as a no-op so SetVideo can run before any binding. Each BindWith call replaces
		/// it, so the last binding wins.
		/// </summary>
		private Action<string> notifyVideoSet = _ => { };
		private readonly ViewStyle style;

		public VideoPickerView(
			AppCompatActivity context,
			IObservable<IReactiveActivity.PickingResult> pickingResult,
			IObservable<IReactiveActivity.GrantingPermissionsResult> requestPermissionsResult,
			CompositeDisposable subscriptions,
			ViewStyle customStyle = null) : base(context)
		{
			this.context = context;
			this.pickingResult = pickingResult;
			this.requestPermissionsResult = requestPermissionsResult;
			this.subscriptions = subscriptions;
			// Only BackgroundColor is read from the style, in the IsInvalid handlers of both
			// BindWith overloads.
			this.style = customStyle ?? ViewStyle.ContentPicker;

			// The thumbnail and the picker are both full width and 152dp high. After SetVideo
			// runs, only one of them is visible.
			currentImage = new ImageView(context)
				.ApplyStyle(FormItemStyle.FieldSubtitle)
				.AddInto(this, x => x.WidthOfParent().Height(152.Dp()));
			pickerView = new PickerView(context, subscriptions)
			{
				Background = new ColorDrawable(Color.White),
				CameraTitle = Localizer.Localize("Shoot Video"),
				FilesTitle = Localizer.Localize("Choose File"),
				GalleryTitle = Localizer.Localize("Choose Video from Gallery"),
			}
				.AddInto(this, x => x.WidthOfParent().Height(152.Dp()));
            editIcon = new EditIconView(context)
				.AddInto(this, x => x.WidthOfSelf().HeightOfSelf().AtRightOfParent(16.Dp()).BottomToBottomOf(currentImage).MarginBottom(8.Dp()));

            currentImage.ObserveClick()
				.Subscribe(_ =>
				{
					if (currentVideoPath != null)
					{
						ObjectFactory.Instance.Get<INavigationService>()
							.Push<VideoEditorViewModel>(new VideoEditorViewModel.Parameters { HasParameters = true, VideoPath = currentVideoPath }.As(out var b));

						// b is the parameters object captured by As(out var b). Each tap adds
						// another subscription to its Result, kept until subscriptions is
						// disposed.
						b.Result
							.Subscribe(processedVideoPath =>
							{
								SetVideo(processedVideoPath);
							})
							.InScopeOf(subscriptions);
					}
				})
				.InScopeOf(subscriptions);

			// Hidden until a video is set. Tapping it calls SetVideo(null), which clears the view
			// and tells the model.
			cancel = new AppCompatImageView(context)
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
					// Any other source value is ignored.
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
				})
				.InScopeOf(subscriptions);
		}

		/// <summary>
		/// Each pick adds a new subscription. Only the gallery flow also gets the permission-result
		/// stream.
		/// </summary>
		private void UseGallery()
		{
			ObservablePicker
				.ObservePickingVideoFromGallery(context, pickingResult, requestPermissionsResult)
				.Subscribe(x => SetVideo(x))
				.InScopeOf(subscriptions);
		}

		private void UseCamera()
		{
			ObservablePicker
				.ObservePickingVideoFromCamera(context, pickingResult)
				.Subscribe(x => SetVideo(x))
				.InScopeOf(subscriptions);
		}

		private void UseFileSystem()
		{
			ObservablePicker
				.ObservePickingVideoFromFileSystem(context, pickingResult)
				.Subscribe(x => SetVideo(x))
				.InScopeOf(subscriptions);
		}

		/// <summary>
		/// Callers pass notifyViewModel false when the value came from the view model, so it is not
		/// written back to the model.
		/// </summary>
		private void SetVideo(string path, bool notifyViewModel = true)
		{
			if (path == null)
			{
				currentVideoPath = null;
				editIcon.Visibility = ViewStates.Gone;
				currentImage.Visibility = ViewStates.Gone;
				cancel.Visibility = ViewStates.Gone;
				pickerView.Visibility = ViewStates.Visible;
			}
			else
			{
				CurrentLogger.Instance.Debug(path);

				currentVideoPath = path;
				editIcon.Visibility = ViewStates.Visible;
				currentImage.Visibility = ViewStates.Visible;
				cancel.Visibility = ViewStates.Visible;
				pickerView.Visibility = ViewStates.Gone;

				// Requests a square thumbnail whose side equals the picker's current Height.
				Bitmap bitmap = ThumbnailUtils.CreateVideoThumbnail(new Java.IO.File(path), new Size(pickerView.Height, pickerView.Height), new CancellationSignal());

				currentImage.SetImageBitmap(bitmap);
			}

			// Skipped for model-driven updates; otherwise a null path becomes the model's empty
			// value.
			if (notifyViewModel)
			{
				notifyVideoSet(path);
			}
		}

		public VideoPickerView BindWith(FilePickerViewModel viewModel, CompositeDisposable subscriptions)
		{
			// The picker binding and the IsInvalid subscription use the subscriptions passed in
			// here.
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

			// Only IFile.Empty is handled, clearing the view silently. Other file values from the
			// model do not change what is shown.
			viewModel.Value
				.Subscribe(file =>
				{
					if (file == IFile.Empty)
					{
						SetVideo(null, false);
					}
				})
				.InScopeOf(subscriptions);

			// A null path maps to IFile.Empty. Any other path is wrapped in a PickedFile together
			// with the model's FolderPath.
			this.notifyVideoSet = url =>
			{
				if (url == null)
				{
					viewModel.Set(IFile.Empty);
				}
				else
				{
					viewModel.Set(new PickedFile(url, viewModel.FolderPath));
				}
			};

			return this;
		}

		public VideoPickerView BindWith(FieldViewModel<IVideo> viewModel, CompositeDisposable subscriptions)
		{
			// Unlike the other overload, the picker binding and the Value subscription use the
			// constructor's subscriptions, while IsInvalid uses the parameter.
			pickerView.BindWith(viewModel, this.subscriptions);

			viewModel.IsInvalid
				.Subscribe(isInvalid =>
				{
					if (style.BackgroundColor.HasValue)
					{
						currentImage.Background = new ColorDrawable(isInvalid ? CaseStyles.InvalidStateColor.WithAlpha(0.1f).AndroidColor() : style.BackgroundColor.Value.AndroidColor());
					}
				})
				.InScopeOf(subscriptions);

			viewModel.Value
				.Subscribe(file =>
				{
					if (file == IVideo.Empty)
					{
						SetVideo(null, false);
					}
					else
					{
						// A non-empty video is cast to IFilePath and its Value is shown without
						// notifying the model back.
						SetVideo(file.CastTo<IFilePath>().Value, false);
					}
				})
				.InScopeOf(this.subscriptions);

			this.notifyVideoSet = url =>
			{
				if (url == null)
				{
					viewModel.Set(IVideo.Empty);
				}
				else
				{
					// A picked or edited path is stored as a ResourceFile. Null becomes
					// IVideo.Empty.
					viewModel.Set(new ResourceFile(url));
				}
			};

			return this;
		}
	}
}
