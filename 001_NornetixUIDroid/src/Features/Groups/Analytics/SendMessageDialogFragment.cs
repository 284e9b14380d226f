/*
 * Builds a message dialog with three parts. The header comes from the view model, and the body
 * holds a subject field and a multiline message field. The footer holds a notification label, a
 * spacer and a send button, all bound to SendMessageDialogViewModel. After the layout is built, a
 * full-screen blocking loader is attached that follows ViewModel.IsBusy.
 */
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Behaviors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Fragments.Person;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Aspects;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Infrastructure;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics
{
	/// <summary>
	/// The attribute ties this fragment type to SendMessageDialogViewModel.
	/// </summary>
	[NavigatableFragment(typeof(SendMessageDialogViewModel))]
	public class SendMessageDialogFragment : ReactiveFragment<SendMessageDialogViewModel>, INavigationItemHost
	{
		/// <summary>
		/// Created once per fragment instance and never reassigned, because the property is
		/// get-only.
		/// </summary>
		public NavigationItem NavigationItem { get; } = new NavigationItem();

		/// <summary>
		/// The subject field drops MakeRedBorderIfValidationFailed, while the message field keeps
		/// its default behaviors. The 4 dp spacer takes its visibility from MessageSent, so the gap
		/// appears and disappears together with the notification label. The cast to IWithVisibility
		/// throws InvalidCastException here if MessageSent does not implement it. The loader is
		/// attached through Make after the whole screen exists, so it has the finished layout to
		/// cover, and its subscription is scoped to the current subscriptions.
		/// </summary>
		public override Android.Views.View CreateView()
			=> new ScreenLayout
			{
				Header = DialogHeaderView.For(ViewModel),
				Body = new VerticalStackView
				{
					Items = new Android.Views.View[]
					{
						new EditTextFieldView()
							.WithStyle(LabelWithPlaceholderStyle.Message)
							.BehaviorFor(ViewModel.Subject)
							.Without<MakeRedBorderIfValidationFailed>()
							.Apply(Subscriptions)
							.WithFrame(x => x
								.WidthOfParent()
								.HeightOfSelf()
								.HorizontalMargin(16.Dp())),
						new EditTextMultilineView(Context, null, 250)
							.WithStyle(LabelWithPlaceholderStyle.Message)
							.BehaviorFor(ViewModel.Body)
							.Apply(Subscriptions)
					}
				},
				Footer = new VerticalStackView
					{
						Items = new Android.Views.View[]
						{
							8.Dp().OfSpace(),
							new AppCompatTextView(Context)
								.ApplyStyle(LabelStyle.Notification)
								.BehaviorFor(ViewModel.MessageSent)
								.Apply(Subscriptions),
							4.Dp().OfSpace()
								.BindVisibility(((IWithVisibility) ViewModel.MessageSent).Visibility.VisibilityChanged, Subscriptions),
							new AppCompatButton(Context)
								.BehaviorFor(ViewModel.Send, ButtonStyle.Message, ButtonStyle.Disabled)
								.Apply(Subscriptions),
							32.Dp().OfSpace(),
						}
					}
					.WithFrame(x => x
						.WidthOfParent()
						.HeightOfSelf()
						.HorizontalMargin(16.Dp()))
			}
				.Make(screen => ViewModel.IsBusy.ShowLoader(screen, () => new FullScreenBlockLoadingView()).InScopeOfCurrentSubscriptions());
	}
}
