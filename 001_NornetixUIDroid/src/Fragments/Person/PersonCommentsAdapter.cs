/*
 * Binds a person's public comments from an infinite collection into RecyclerView rows, and each
 * row shows one comment as a MessageView. Binding maps a comment to a message that holds the
 * author brief, the formatted date and the text. It then replaces the row's click handler, so a
 * tap reports the comment the row now shows. Per-row subscription scopes come from a table tied to
 * the subscriptions given to the constructor.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Helpers;
using System;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Fragments.Person;

public class PersonCommentsAdapter : InfiniteCollectionAdapter<UserPublicComment>
{
	/// <summary>
	/// Keeps a disposable scope for each view holder; the table itself lives inside the
	/// constructor's subscriptions.
	/// </summary>
	readonly SubscriptionsTable scope;

	public Action<UserPublicComment> OnCommentClick { get; set; }

	public PersonCommentsAdapter( InfiniteCollectionEx<UserPublicComment> collection, CompositeDisposable subscriptions ) : base( collection )
	{
		scope = new SubscriptionsTable().InScopeOf( subscriptions );
	}

	protected override void OnBindItemViewHolder( RecyclerView.ViewHolder holder, int position )
	{
		var item = Collection.Items[position];

		var viewHolder = (CommentViewHolder)holder;

		// The holder's scope is reset before the new message is bound into it.
		CompositeDisposable newScope = scope.ResetAndGetFor( viewHolder );

		var message= new MessageView.Message
		{
			User = new Nornetix.Core.Data.UserBrief()
			{
				Id = item.UserId.ToString(),
				FirstName = item.UserFirstName,
				LastName = item.UserLastName,
				ProfilePicture = item.ProfilePicture
			},
			DateTime = item.Date.DateTimeString(),
			Text = item.Text,
			Info = new Nornetix.Core.DataContracts.Comments.UserCommentInfo()
		};

		viewHolder.MessageView.SetMessage( message, newScope );
		viewHolder.MessageView.ImpressionContentId = item.CommentId.ToString();

		// Holders are reused, so the old handler must come off first; otherwise one tap would also
		// report every earlier comment the row showed.
		if ( viewHolder.ClickHandler is not null ) viewHolder.ItemView.Click -= viewHolder.ClickHandler;

		// The handler captures the item bound now, so a click always reports the current comment.
		viewHolder.ClickHandler = Weak.EventHandler( this, ( me ) => {
			OnCommentClick?.Invoke( item );
		} );

		viewHolder.ItemView.Click += viewHolder.ClickHandler;
	}

	protected override RecyclerView.ViewHolder OnCreateItemViewHolder( ViewGroup parent, int viewType )
	{
		return CommentViewHolder.Create( parent );
	}

	class CommentViewHolder : RecyclerView.ViewHolder
	{
		public EventHandler ClickHandler { get; set; }

		private CommentViewHolder( Android.Views.View itemView ) : base( itemView )
		{
			// Create always passes a MessageView, so this cast holds, and the impression location
			// is set once for each holder.
			MessageView = ( MessageView )itemView;
			MessageView.ImpressionLocation = Nornetix.Core.Data.Analytics.TargetLocationTypeEnum.UserProfilePage;
		}

		public MessageView MessageView { get; }

		public static CommentViewHolder Create( ViewGroup parent )
		{
			var context = parent.Context;
			// Five units are converted by GetPx and used as padding on all four sides; the row
			// matches the parent's width and wraps its content's height.
			var padding = context.GetPx( 5f );

			Android.Views.View itemView = new MessageView( context );

			itemView.LayoutParameters = new ViewGroup.LayoutParams( ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent );
			itemView.SetPadding( padding, padding, padding, padding );

			return new CommentViewHolder( itemView );
		}
	}
}
