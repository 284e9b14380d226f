/*
 * Builds a white modal screen whose header closes the modal through the view model and whose gray
 * scrolling body lists one row per social media link from the view model. Each row puts a logo on
 * the left, a follow button on the right, and a stack of texts between them. The button and texts
 * are bound to the link's data. The button's subscriptions go into the fragment's Subscriptions,
 * so they share that scope. Follower and comment counts use a nested view that shows a number with
 * a caption.
 */
using Android.Views;
using Android.Graphics.Drawables;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.CrossCutting.Colors;
using System.Collections.Generic;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Helpers;
using Android.Content;
using System.Linq;
using AndroidX.AppCompat.Widget;
using Android.Widget;
using Nornetix.UI.Droid.Extensions;
using Nornetix.Core.Presentation.ProfileInfo.SocialMediaLinks;
using System;
using System.Reactive.Disposables;
using static Nornetix.Core.Presentation.ProfileInfo.SocialMediaLinks.FollowSocialMediasScreenViewModel;
using NavigatableFragmentAttribute = Nornetix.UI.Droid.NavigatableFragmentAttribute;

namespace Nornetix.UI.Droid.Fragments.Person;

[NavigatableFragment(typeof(FollowSocialMediasScreenViewModel))]
public class FollowSocialMediasScreenFragment : ReactiveFragment<FollowSocialMediasScreenViewModel>
{
	public NavigationItem NavigationItem { get; } = new();

	override public View CreateView() =>
		new ScreenLayout {
			Background = new ColorDrawable( Android.Graphics.Color.White ),
			Header = new DialogHeaderView( () => {
				// Closing is done through the view model's modal handle when the header's close
				// action fires.
				ViewModel.ModalHandle.Close();
			} ) {
				Title = ViewModel.Title
			},
			Body = new ScrollLayout( Context ) {
				Background = new ColorDrawable(
					Nornetix.CrossCutting.Colors.ColorExtensions.ToColor( "#efeff4" ).AndroidColor()
				),
				Item = new SocialMediaLinksView(
					Context, ViewModel.Links, Subscriptions
				).WithFrame( x => x.WidthOfParent().HeightOfSelf().MarginTop( 16.Dp() ) )
			},
			WithoutFooter = true
		};

	public class SocialMediaLinksView : VerticalStackView
	{
		public SocialMediaLinksView( Context context, IEnumerable<Link> links, CompositeDisposable scope ) : base( context )
		{
			// Rows are spaced 16 dp apart.
			Spacing = 16.Dp();

			// Each link becomes one row, and every row shares the same disposal scope; ToArray
			// enumerates the links once, here, and an empty sequence gives an empty stack.
			Items = links.Select( x => new SocialMediaLinkView( context, x, scope ) ).ToArray();
		}

		public class SocialMediaLinkView : RelativeLayout
		{
			public SocialMediaLinkView( Context context, Link data, CompositeDisposable scope ) : base( context )
			{
				var icon = new AppCompatImageView( context );
				// The logo resource is chosen from the link's type, so each network shows its own
				// icon.
				icon.SetImageResource( new SocialMediaLogo(data.Type).ResourceId );
				icon.AddInto( this, x => x.Width( 32.Dp() ).Height( 32.Dp() ).AtLeftOfParent( 16.Dp() ).CenterVertical() );

				// The follow binding is registered in scope, and the button style also depends on
				// the link type.
				var follow = new AppCompatButton( context ).BindWith( data.Follow, scope ).ApplyStyle( MediaLinkStyle.FollowStyleFor( data.Type ) );
				// Padding is zeroed so the label can use the whole fixed 70 by 32 dp button area.
				follow.SetPadding( 0, 0, 0, 0 );
				follow.AddInto( this, x => x.Width( 70.Dp() ).Height( 32.Dp() ).AtRightOfParent( 16.Dp() ).CenterVertical() );

				// The stack gets no width of its own and stretches between the icon and the button
				// with 16 dp on each side, so the multiline account name wraps inside that gap.
				// The real name, follower count and comment count appear only when their Display
				// flags allow.
				new VerticalStackView( context ) {
					Spacing = 4.Dp(),
					Items = new View[] {
						new AppCompatTextView( context ).ApplyStyle( MediaLinkStyle.Default.Title ).BindWith( data.Title ),
						new AppCompatTextView( context ).ApplyStyle( MediaLinkStyle.Default.AccountName ).Multiline().BindWith( data.UserName ),
						new AppCompatTextView( context ).ApplyStyle( MediaLinkStyle.Default.RealUserName ).VisibleIf( data.DisplayRealUserName ).BindWith( data.RealUserName ),
						new TitledNumberView( context ).ApplyStyle( MediaLinkStyle.Default ).VisibleIf( data.DisplayFollowers ).Set( data.Followers, "Followers" ),
						new TitledNumberView( context ).ApplyStyle( MediaLinkStyle.Default ).VisibleIf( data.DisplayComments ).Set( data.CommentsOnQuatavia, "Comments on OB" )
					}
				}.AddInto( this, x => x.IgnoreWidth().HeightOfSelf().LeftToRightOf( icon, 16.Dp() ).RightToLeftOf( follow, 16.Dp() ) );
			}

			/// <summary>
			/// Shows a number followed by a caption on one line; for example, Set(120, "Followers")
			/// shows "120" with "Followers" placed 3 dp to its right.
			/// </summary>
			public class TitledNumberView : RelativeLayout
			{
				public TitledNumberView( Context context ) : base( context )
				{
					Number = new AppCompatTextView( context );
					Number.AddInto( this, x => x.WidthOfSelf().HeightOfSelf().AtLeftOfParent().AtTopOfParent() );

					Title = new AppCompatTextView( context );
					Title.AddInto( this, x => x.WidthOfSelf().HeightOfSelf().LeftToRightOf( Number, 3.Dp() ).AtTopOfParent() );
				}

				public TitledNumberView ApplyStyle( MediaLinkStyle style )
				{
					// The caption takes the description style and the number takes the highlighted
					// style; returning this allows chained calls.
					Title.ApplyStyle( style.Description );
					Number.ApplyStyle( style.HighlightedText );

					return this;
				}

				public TitledNumberView Set( int number, string title )
				{
					Title.Text = title;
					Number.Text = number.ToString();

					return this;
				}

				public AppCompatTextView Title { get; set; }
				public AppCompatTextView Number { get; set; }
			}
		}
	}
}
