/*
 * Builds the image-edit screen as two layers: a ScreenLayout with a scrolling body, and a loading
 * overlay shown while Save or Delete is in progress. The body holds a 192dp preview of
 * ViewModel.ContentUri with an edit icon in its bottom-right corner, then the image metadata view
 * and a 16dp spacer. Tapping the preview pushes ImageEditorViewModel with the currently shown
 * bitmap. Each result the editor emits is saved to a temporary file, shown in the preview and
 * stored in ViewModel.EditedFile. Every subscription and binding is scoped to Subscriptions.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using SkiaSharp.Views.Android;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
	[NavigatableFragment(typeof(EditImageViewModel), HostInActivity = true)]
	public class EditImageFragment
		: ReactiveFragment<EditImageViewModel>, INavigationItemHost
	{
		/// <summary>
		/// Created once per fragment and exposed through INavigationItemHost; nothing in this class
		/// sets its contents.
		/// </summary>
		public NavigationItem NavigationItem { get; } = new NavigationItem();

		/// <summary>
		/// The overlay is listed after the screen in Layers, and its visibility is driven by both
		/// the Save and the Delete progress.
		/// </summary>
		public override View CreateView()
		{
			return new LayeredLayout(Context)
			{
				Background = new ColorDrawable(Android.Graphics.Color.White),
				Layers = new List<View>
				{
					new ScreenLayout(Context)
					{
						// The header slot holds a Nothing instance instead of a header view.
						Header = new Nothing(),
						Body =  new ScrollLayout(Context)
						{
							Item = new VerticalStackView(Context)
							{
								HorizontalMargin = 16.Dp(),
								Spacing = 8.Dp(),
								Items = new List<View>
								{
									new CompositeLayout
									{
										// Both compositions share one 192dp frame: the preview
										// fills it, and the icon is pinned 16dp from the right
										// edge and 8dp from the bottom.
										Items = new List<IComposition>
										{
											new FullScreen
											{
												// Configures the preview in order: style, fit-center
												// scaling, binding to ContentUri, then the click
												// handler that opens the editor.
												Item =
													new AppCompatImageView(Context)
														.Make(x => x.ApplyStyle(UploadedAttachmentStyle.Default.Image))
														.Make(preview =>
														{
															// FitCenter scales the image to fit within the 192dp
															// box, keeping its aspect ratio and centering it.
															preview.SetScaleType(ImageView.ScaleType.FitCenter);
															preview.BindWith(ViewModel.ContentUri, Subscriptions);
														})
														.Make(x => x.ObserveClick().Subscribe(click =>
														{
															// The editor receives the bitmap currently drawn in
															// the preview, converted to SKBitmap; As(out)
															// captures the parameters object so its Result can
															// be subscribed right after Push.
															ObjectFactory.Instance
																.Get<INavigationService>()
																.Push<ImageEditorViewModel>(new ImageEditorViewModel.Parameters
																{
																	HasParameters = true,
																	Image = x.Drawable.CastTo<BitmapDrawable>().Bitmap.ToSKBitmap()
																}
																.As(out ImageEditorViewModel.Parameters parameters));

															// Each click creates a new parameters object with
															// its own Result subscription, all held by
															// Subscriptions.
															parameters.Result
																.Subscribe(bitmap =>
																{
																	// A new TempFileName is created for each emitted
																	// result.
																	var path = IFolderPath
																		.Temporary
																		.GetFilePath(new TempFileName());
																
																	// The save call goes through FailSafe, and the steps
																	// after it run with the same path.
																	bitmap
																		.ToBitmap()
																		.Save(path)
																		.FailSafe().Invoke();
																
																	// The preview is updated from the edited bitmap
																	// itself, not reloaded from the saved file.
																	x.SetImageDrawable(new BitmapDrawable(bitmap.ToBitmap()));

																	// The view model receives the file path rather than
																	// the bitmap, paired with
																	// IPostingCase.CaseImageFolderPath.
																	ViewModel
																		.EditedFile
																		.Set(
																			new PickedFile(
																				path.Value,
																				IPostingCase.CaseImageFolderPath));
																})
																.InScopeOf(Subscriptions);
														}).InScopeOf(Subscriptions))
														.WithFrame(x => x.WidthOfParent()
															.Height(192.Dp())
															.Gravity(GravityFlags.CenterHorizontal)),
											},
											new BottomRight
											{
												RightMargin = 16.Dp(),
												BottomMargin = 8.Dp(),
												Item = new EditIconView().As(out EditIconView _)
											}
										}
									}.WithFrame(x =>
										x.WidthOfParent()
											.Height(192.Dp())
											.MarginTop(8.Dp())),
									new ImageMetadataView(Context, ViewModel.Metadata, Subscriptions,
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
									.BindWith(ViewModel.TriggerDelete, Subscriptions)
									.Make(save => save.Text = Localizer.Localize("Delete").ToUpper())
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
