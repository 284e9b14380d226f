/*
 * Shows a user's public comments with a topic label and a close control, loading further pages
 * when the list is scrolled to its last row. The base class fetches its model in OnCreate and
 * builds the adapter and scroll handler on each resume. The hosted subclass gets the model from an
 * IUserPublicCommentsHost and reports closing to it. The concrete popup treats the last fragment
 * in the activity's support fragment manager as that host. The extension methods keep a user id in
 * the fragment's Arguments bundle under "UserId", which backs UserPublicCommentsFragment.UserId.
 */
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation.Comments;
using Nornetix.UI.Droid.Adapters.Comments;
using Nornetix.UI.Droid.Fragments.UserPublicComments.Interfaces;
using System;
using System.Linq;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Fragments.UserPublicComments
{
	public abstract class UserPublicCommentsFragmentBase : BaseFragment
	{
		public UserPublicCommentsViewModel CommentsCollection { get; private set; }

		ListView CommentsList;

		LinearLayout CloseView;
		TextView TopicLabel;

		UserPublicCommentsListAdapter _userPublicCommentsListAdapter;

		/// <summary>
		/// Set only in List_Scroll and never cleared, so it stays true for the fragment's lifetime.
		/// </summary>
		bool _loadMoreEndBound;

		protected abstract void Close();

		protected abstract UserPublicCommentsViewModel GetCommentsCollection();

		public override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			CommentsCollection = GetCommentsCollection();

			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			// The layout is inflated with no parent, so it is not attached here and gets no layout
			// parameters from a container.
			var view = inflater.Inflate(Resource.Layout.fragment_comments_user_public, null);

			CommentsList = view.FindViewById<ListView>(Resource.Id.list);

			InitToolbar(view);
			BindEvents();

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();

			TopicLabel.Text = Activity.GetString(Resource.String.comments__topic);

			// A new adapter is built on every resume, with the activity as its context.
			this._userPublicCommentsListAdapter = new UserPublicCommentsListAdapter(this.Activity, this.CommentsCollection);

			CommentsList.Adapter = this._userPublicCommentsListAdapter;
			// Removed first so repeated resumes keep a single Scroll subscription.
			CommentsList.Scroll -= List_Scroll;
			CommentsList.Scroll += List_Scroll;
		}

		public override void OnDestroyView()
		{
			UnbindEvents();

			base.OnDestroyView();
		}

		void List_Scroll(object sender, AbsListView.ScrollEventArgs e)
		{
			// Uses the same end-of-list test as the shared comments fragment. Total not yet
			// reached and the last row visible triggers a load.
			if (e.TotalItemCount != CommentsCollection.Total.Value && (e.FirstVisibleItem + e.VisibleItemCount) == e.TotalItemCount)
			{
				// The End handler is added once and refreshes the current adapter.
				if (!_loadMoreEndBound)
				{
					// The lambda reads the field when End fires, so it refreshes whichever adapter
					// the latest OnResume created.
					CommentsCollection.LoadMore.End += (s, args) => _userPublicCommentsListAdapter.NotifyDataSetChanged();
					_loadMoreEndBound = true;
				}
				CommentsCollection.LoadMore.Execute();
			}
		}

		void BindEvents()
		{
			CloseView.Click += CloseView_Click;
		}

		void UnbindEvents()
		{
			// Only the close click is unsubscribed. The LoadMore End handler stays on the model.
			CloseView.Click -= CloseView_Click;
		}

		void InitToolbar(View view)
		{
			TopicLabel = view.FindViewById<TextView>(Resource.Id.topicLabel);
			CloseView = view.FindViewById<LinearLayout>(Resource.Id.closeView);
		}

		void CloseView_Click(object sender, EventArgs e)
		{
			Close();
		}
	}

	public abstract class HostedUserPublicCommentsPopup : UserPublicCommentsFragmentBase
	{
		protected abstract IUserPublicCommentsHost GetHost();

		protected override UserPublicCommentsViewModel GetCommentsCollection()
		{
			return GetHost().GetCommentsCollectionFor(this);
		}

		protected override void Close()
		{
			GetHost().OnClose(this);
		}
	}

	public class UserPublicCommentsFragmentPopup : HostedUserPublicCommentsPopup
	{
		protected override IUserPublicCommentsHost GetHost()
		{
			// The host is not ParentFragment but the last fragment currently in the activity's
			// support fragment manager.
			var host = Activity.SupportFragmentManager.Fragments.LastOrDefault();

			if (host == null)
				throw new InvalidOperationException("No parent fragment found.");

			if (host is IUserPublicCommentsHost p == false)
				throw new InvalidOperationException($"Hosting fragment must implement ICommentsHost interface. Fragment: {host.GetType()}");

			return p;
		}
	}

	public static class UserPublicCommentsFragmentPopupExtensions
	{
		public static void SetUserId(this Fragment fragment, string id)
		{
			// Creates the bundle only when it is missing, so values already in Arguments are kept.
			fragment.Arguments = fragment.Arguments ?? new Android.OS.Bundle();
			fragment.Arguments.PutString("UserId", id);
		}

		public static string GetUserId(this Fragment fragment)
		{
			// Returns null when there are no arguments or no "UserId" entry.
			return fragment.Arguments?.GetString("UserId");
		}
	}

	public class UserPublicCommentsFragment : UserPublicCommentsFragmentPopup, IPublicUserCommentsPopup
	{
		/// <summary>
		/// Kept in Arguments rather than a field, so the id is restored along with the fragment's
		/// arguments when the fragment is recreated.
		/// </summary>
		public string UserId { get => this.GetUserId(); set => this.SetUserId(value); }
	}
}
