/*
 * Shows a comment thread for a CommentsViewModel, with a toolbar holding a topic label, total
 * count and close control, plus a message input bar when the model is not read-only. Subclasses
 * supply the model and the close action. OnCreate fetches the model, OnCreateView finds the views
 * and subscribes to its Total changes, and OnResume attaches a fresh adapter and the scroll
 * handler. Scrolling to the last row runs LoadMore, and its End event refreshes the adapter.
 * Hosted variants get the model from an ICommentsHost found on the parent activity or parent
 * fragment, and report closing to it.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Comments;
using Nornetix.UI.Droid.Adapters.Comments;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Reply;
using AndroidX.Fragment.App;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using MessageInputView = Nornetix.UI.Droid.Controls.MessageInputView;

namespace Nornetix.UI.Droid.Fragments
{
	public abstract class CommentsFragment : BaseFragment
	{
		public CommentsViewModel CommentsCollection { get; private set; }

		ListView list;
		MessageInputView inputView;

		LinearLayout closeView;
		TextView topicLabel;
		TextView toolbarCountView;

		CommentsListAdapter commentsAdapter;
		bool loadMoreEndBound;

		protected override ViewModel modelForGA => CommentsCollection;

		protected abstract CommentsViewModel GetCommentsCollection();
		protected abstract void Close();

		public override void OnCreate(Bundle savedInstanceState)
		{
			// The model is fetched before base.OnCreate. A null result throws here, which is why
			// later lifecycle methods use CommentsCollection without checks.
			CommentsCollection = GetCommentsCollection();

			if (CommentsCollection == null)
				throw new InvalidOperationException($"Unable to find model instance. Fragment: '{GetType()}'.");

			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The layout is inflated with attachToRoot false, so the container only supplies
			// layout parameters. The result is then used as a ViewGroup for AddView.
			var view = inflater
				.Inflate(Resource.Layout.fragment_comments, container, false)
				.MakeRelative();

			list = view.FindViewById<ListView>(Resource.Id.list);
			// Reset on every view creation, so a read-only model leaves no input from an earlier
			// view, and inputView?.HideKeyboard in OnPause skips it.
			inputView = null;

			if (CommentsCollection.IsReadOnly == false)
			{
				inputView = new MessageInputView(Context);
				inputView.SendButton.Click += SendButton_Click;
				view.AddView(inputView, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
				// Reserves bottom space equal to the input's minimum height, because the input is
				// added over the list at full size.
				list.SetPadding(0, 0, 0, inputView.MinHeight);
			}

			InitToolbar(view);
			BindEvents();

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();

			topicLabel.Text = Activity.GetString(Resource.String.comments__topic);

			commentsAdapter = new CommentsListAdapter(CommentsCollection);
			list.Adapter = commentsAdapter;
			// The adapter and the scroll handler are attached on every resume; the Scroll
			// subscription is removed again on pause.
			list.Scroll += List_Scroll;

			// Total is nullable. An unknown total shows "(0)" here, while Total_Changed prints the
			// raw value, so null shows "()" there.
			toolbarCountView.Text = $"({CommentsCollection.Total.Value.GetValueOrDefault()})";
		}

		public override void OnPause()
		{
			inputView?.HideKeyboard();
			list.Scroll -= List_Scroll;

			base.OnPause();
		}

		public override void OnDestroyView()
		{
			UnbindEvents();

			base.OnDestroyView();
		}

		void List_Scroll(object sender, AbsListView.ScrollEventArgs e)
		{
			// Example: with Total 50 and 20 items loaded, first visible 15 and 5 visible gives 20
			// == 20, so a page is requested. A null Total never equals the count, so every scroll
			// at the end loads more.
			if (e.TotalItemCount != CommentsCollection.Total.Value && (e.FirstVisibleItem + e.VisibleItemCount) == e.TotalItemCount)
			{
				// The End handler is added once per view and removed with it in UnbindEvents, so one
				// completed load refreshes the adapter once.
				if (loadMoreEndBound == false)
				{
					loadMoreEndBound = true;
					CommentsCollection.LoadMore.End += LoadMore_End;
				}
				CommentsCollection.LoadMore.Execute();
			}
		}

		void InitToolbar(View view)
		{
			topicLabel = view.FindViewById<TextView>(Resource.Id.topicLabel);
			closeView = view.FindViewById<LinearLayout>(Resource.Id.closeView);
			toolbarCountView = view.FindViewById<TextView>(Resource.Id.toolbarCount);
		}

		void UnbindEvents()
		{
			closeView.Click -= CloseView_Click;
			CommentsCollection.Total.Changed -= Total_Changed;
			CommentsCollection.LoadMore.End -= LoadMore_End;
			// Cleared so that the next view's first end-of-list scroll subscribes End again.
			loadMoreEndBound = false;
		}

		void BindEvents()
		{
			closeView.Click += CloseView_Click;
			CommentsCollection.Total.Changed += Total_Changed;
		}

		void LoadMore_End(object sender, AsyncOperationArgs e)
		{
			commentsAdapter.NotifyDataSetChanged();
		}

		void Total_Changed(object sender, int? e)
		{
			toolbarCountView.Text = $"({CommentsCollection.Total.Value})";
		}

		async void SendButton_Click(object sender, EventArgs e)
		{
			// Input and send stay disabled across the awaited Post, so a second tap cannot send
			// the same text twice.
			inputView.TextInput.Enabled = false;
			inputView.SendButton.Enabled = false;
			commentsAdapter.NotifyDataSetChanged();

			inputView.TextInput.ClearFocus();
			inputView.TextInput.HideKeyboard();

			// Only tabs, spaces and newlines are trimmed. Whitespace-only input posts nothing, but
			// the controls are still re-enabled below.
			var value = inputView.TextInput.Text.Trim('\t', ' ', '\n');

			if (string.IsNullOrEmpty(value) == false)
			{
				await CommentsCollection.Post(value);
				// The text is cleared once Post completes; Post reports a failed send itself.
				inputView.TextInput.Text = string.Empty;
			}

			inputView.TextInput.Enabled = true;
			inputView.SendButton.Enabled = true;
		}

		void CloseView_Click(object sender, EventArgs e)
		{
			Close();
		}
	}

	/// <summary>
	/// Takes its model through the constructor. With the parameterless constructor, _collection
	/// stays null and OnCreate throws.
	/// </summary>
	[Obsolete("Use HostedFragment instead.")]
	public class CommentsPopup : CommentsFragment
    {
        readonly CommentsViewModel _collection;

        public Action OnClose { get; set; }
        public CommentsPopup() { }
        public CommentsPopup(CommentsViewModel collection)
        {
            _collection = collection;
        }

        protected override CommentsViewModel GetCommentsCollection()
        {
            return _collection;
        }

        protected override void Close()
        {
            // Removes the fragment first, then runs the optional caller callback.
            this.PopOut();
            OnClose?.Invoke();
        }
    }

	/// <summary>
	/// Both the model and closing are delegated to the host. Passing this lets one host tell its
	/// popups apart.
	/// </summary>
	public abstract class HostedCommentsPopup : CommentsFragment
	{
		protected abstract ICommentsHost GetHost();

		protected override CommentsViewModel GetCommentsCollection()
		{
			return GetHost().GetCommentsCollectionFor(this);
		}

		protected override void Close()
		{
			GetHost().OnClose(this);
		}
	}

	public class ActivityHostedCommentsPopup : HostedCommentsPopup
	{
		protected override ICommentsHost GetHost()
		{
			// Activity is null when the fragment is not attached. That case throws a distinct
			// error from the wrong-type case below.
			var host = Activity;

			if (host == null)
				throw new InvalidOperationException("No parent activity found.");

			if (host is ICommentsHost p == false)
				throw new InvalidOperationException($"Hosting activity must implement ICommentsHost interface. Activity: {host.GetType()}");

			return p;
		}
	}

	public class FragmentHostedCommentsPopup : HostedCommentsPopup
	{
		protected override ICommentsHost GetHost()
		{
			var host = ParentFragment;

			if (host == null)
				throw new InvalidOperationException("No parent fragment found.");

			if (host is ICommentsHost p == false)
				throw new InvalidOperationException($"Hosting fragment must implement ICommentsHost interface. Fragment: {host.GetType()}");

			return p;
		}
	}
}
