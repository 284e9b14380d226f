/*
 * Builds the edit screen for an imported procedure. The view tree is a white ScreenLayout with
 * three parts: a dialog header whose back action calls ViewModel.Close, a
 * ProcedureDetailsChooseTab body bound to the view model, and a footer with save and delete
 * buttons plus an 8dp bottom spacer. The buttons bind to ViewModel.SaveButton and
 * ViewModel.DeleteButton, and all bindings register with Subscriptions.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.AppCompat.Widget;
using JetBrains.Annotations;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;
using System.Collections.Generic;
using Android.Content.PM;
using Android.OS;
using Nornetix.UI.Droid.Extensions;
using Microsoft.Toolkit.Mvvm.Messaging;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
	/// <summary>
	/// The view model type named in the attribute matches the base class's generic argument.
	/// </summary>
	[NavigatableFragment(typeof(EditImportedProcedureViewModel))]
	public class EditImportedProcedureFragment
		: BaseViewModelFragment2<EditImportedProcedureViewModel>
	{
		/// <summary>
		/// Returns a layout built in code; the inflater, container and saved state arguments are
		/// not used.
		/// </summary>
		public override View OnCreateView(
			LayoutInflater inflater,
			ViewGroup container,
			Android.OS.Bundle savedInstanceState)
		{
			// Read once, so the body tab and both footer buttons share a single style object.
			var style = ProcedureDetailsStyle.Default;

			// The body is framed to the parent's width and its own height, with the same 16dp side
			// margins the footer uses.
			return new ScreenLayout(Context)
			{
				Background = new ColorDrawable(Android.Graphics.Color.White),
				Header = new DialogHeaderView(Context, Subscriptions, back: () => ViewModel.Close())
				{
					Title = ViewModel.Title
				},
				Body = new ProcedureDetailsChooseTab(
						Context,
						style,
						ViewModel,
						Subscriptions,
						Activity.SupportFragmentManager)
					.WithFrame(x => x.WidthOfParent()
						.HeightOfSelf()
						.HorizontalMargin(16.Dp())),
				Footer = new VerticalStackView(Context)
				{
					Spacing = 8.Dp(),
					HorizontalMargin = 16.Dp(),
					Items = new List<View>
					{
						new AppCompatButton(Context)
							.ApplyStyle(style.Save)
							.BindWith(ViewModel.SaveButton, Subscriptions),
						new AppCompatButton(Context)
							.ApplyStyle(style.Delete)
							.BindWith(ViewModel.DeleteButton, Subscriptions),
						8.Dp()
							.OfSpace(Context)
					}
				}
			};
		}
	}
}
