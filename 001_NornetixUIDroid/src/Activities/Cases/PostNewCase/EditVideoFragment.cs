/*
 * Builds the edit-video screen as two layers: a white screen with no header, a scrolling body and
 * a footer, and a loading view over it. The body shows the uploaded video's preview, a picker
 * writing a newly picked video into EditedFile, and the metadata form; the footer's buttons run
 * Save and StartDeleting. Every binding is scoped to the fragment's Subscriptions.
 */
using System.Collections.Generic;
using Android.Graphics.Drawables;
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
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
	/// <summary>
	/// An uploaded case video's details: its metadata form, saved or deleted from the footer, as
	/// the image's editor does for an image.
	/// </summary>
	[NavigatableFragment(typeof(EditVideoViewModel), HostInActivity = true)]
	public class EditVideoFragment
		: ReactiveFragment<EditVideoViewModel>, INavigationItemHost
	{
		public NavigationItem NavigationItem { get; } = new NavigationItem();

		/// <summary>
		/// The hosting activity must be both an AppCompatActivity and an IReactiveActivity, because
		/// the video picker is built from those casts; any other host throws an invalid-cast
		/// exception here.
		/// </summary>
		public override View CreateView()
		{
			// The picker's Make sets EditedFile.FolderPath to the case video folder before
			// binding. The loading layer, at alpha 0.3, follows Save and Delete, not the
			// StartDeleting command the Delete button binds, so it shows only once Delete itself
			// is in progress.
			return new LayeredLayout(Context)
			{
				Background = new ColorDrawable(Android.Graphics.Color.White),
				Layers = new List<View>
				{
					new ScreenLayout(Context)
					{
						// Nothing in place of a header, so the screen starts with the scrolling
						// body.
						Header = new Nothing(),
						Body = new ScrollLayout(Context)
						{
							Item = new VerticalStackView(Context)
							{
								HorizontalMargin = 16.Dp(),
								Spacing = 8.Dp(),
								Items = new List<View>
								{
									8.Dp().OfSpace(Context),
									// The uploaded video's preview, as the image's editor shows its
									// picture; a video picked below replaces the uploaded one on Save.
									new AppCompatImageView(Context)
										.Make(x => x.ApplyStyle(UploadedAttachmentStyle.Default.Image))
										.Make(preview =>
										{
											// FitCenter fits the whole frame inside the 192 dp box
											// while keeping its aspect ratio.
											preview.SetScaleType(ImageView.ScaleType.FitCenter);
											preview.BindWith(ViewModel.ContentUri, Subscriptions);
										})
										.WithFrame(x => x.WidthOfParent().Height(192.Dp())),
									new VideoPickerView((AppCompatActivity)Activity, ((IReactiveActivity)Activity).PickingResults,
											((IReactiveActivity)Activity).GrantingPermissionsResults, Subscriptions)
										.Make(_ => ViewModel.EditedFile.FolderPath = IPostingCase.CaseVideoFolderPath)
										.BindWith(ViewModel.EditedFile, Subscriptions),
									new VideoMetadataView(Context, ViewModel.Metadata, Subscriptions,
										Activity.SupportFragmentManager),
									16.Dp().OfSpace(Context)
								}
							}
						},
						Footer = new VerticalStackView(Context)
						{
							Spacing = 8.Dp(),
							HorizontalMargin = 16.Dp(),
							Items = new List<View>
							{
								new AppCompatButton(Context)
									.ApplyStyle(ButtonStyle.Primary)
									.BindWith(ViewModel.Save, Subscriptions)
									.Make(save => save.Text = Localizer.Localize("Save").ToUpper()),
								new AppCompatButton(Context)
									.ApplyStyle(ButtonStyle.Dangerous)
									.BindWith(ViewModel.StartDeleting, Subscriptions)
									.Make(delete => delete.Text = Localizer.Localize("Delete").ToUpper())
							}
						}
					},
					new FullScreenBlockLoadingView(Context, alpha: .3f)
						.ShowIfInProgress(ViewModel.Save, Subscriptions)
						.ShowIfInProgress(ViewModel.Delete, Subscriptions)
				}
			};
		}
	}
}
