/*
 * Builds the custom-procedure edit screen entirely in code. The view tree is a white ScreenLayout
 * with three parts: a dialog header whose back action closes the view model, a
 * ProcedureDetailsWriteTab body bound to the same view model, and a footer with save and delete
 * buttons. Every binding is registered with Subscriptions, so their lifetimes follow that
 * collection.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.AppCompat.Widget;
using JetBrains.Annotations;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase
{
	/// <summary>
	/// The view model type named in the attribute is the same type passed as the base class's
	/// generic argument.
	/// </summary>
	[NavigatableFragment(typeof(EditCustomProcedureViewModel))]
	public class EditCustomProcedureFragment
		: BaseViewModelFragment2<EditCustomProcedureViewModel>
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

			// Body and footer both use 16dp side margins, so the tab and the buttons line up; the
			// trailing 8dp space sits below the delete button.
			return new ScreenLayout(Context)
			{
				Background = new ColorDrawable(Android.Graphics.Color.White),
				Header = new DialogHeaderView(Context, Subscriptions, back: () => ViewModel.Close())
				{
					Title = ViewModel.Title
				},
				Body = new ProcedureDetailsWriteTab(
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
