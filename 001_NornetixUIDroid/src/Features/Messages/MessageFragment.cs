/*
 * Builds one conversation screen in code. A direction dropdown bound to Direction sits above a
 * RecyclerView of the thread, followed by a Delete button and the reply input. The adapter draws
 * Thread.Items and redraws on each change to the collection. The scroll listener asks Thread for
 * more as the last row comes into view. All row and binding subscriptions go into the fragment's
 * Subscriptions.
 */
using System.Reactive.Disposables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages;
using Nornetix.Core.Presentation.Messages.Chat;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.EditTextControls;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Features.Messages.MessageControls;
using Nornetix.UI.Droid.Features.Messages.MessageControls.Reply;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Services.KeepModelAlive;

namespace Nornetix.UI.Droid.Features.Messages;

/// <summary>
/// A conversation: the sort order, its messages (MessageItemViewHolder rows, paged at the list's
/// end), Delete, and the reply input (MessageInputView) under them.
/// </summary>
[NavigatableFragment(typeof(MessageViewModel))]
[KeepModelAlive]
public class MessageFragment : BaseViewModelFragment2<MessageViewModel>, INavigationItemHost
{
    public NavigationItem NavigationItem { get; } = new();

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        var layout = new LinearLayout(Context) { Orientation = Orientation.Vertical };

        layout.AddView(new DropDownFieldView(Context, LabelWithPlaceholderStyle.Default)
            .BindWith(ViewModel.Direction, Subscriptions, ChildFragmentManager),
            new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

        var recycler = new RecyclerView(Context);
        recycler.SetLayoutManager(new LinearLayoutManager(Context));
        // Rows receive the fragment's Subscriptions, so their bindings last as long as the
        // fragment's scope.
        recycler.SetAdapter(new ThreadAdapter(ViewModel, Subscriptions));
        recycler.AddOnScrollListener(new LoadMoreAtEnd(ViewModel.Thread));
        // The rows of a recent-on-bottom thread are turned over (MessageItemViewHolder); the list
        // turns with them, so the rows read upright with the latest at the bottom.
        ViewModel.Direction.Value
            .Subscribe(direction => recycler.Rotation = direction.Direction == MessageViewModel.DirectionValue.RecentOnBottom ? 180 : 0)
            .InScopeOf(Subscriptions);
        // The list takes all height not used by the dropdown, button and input.
        layout.AddView(recycler, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));

        var delete = new Button(Context) { Text = Localizer.Localize("Delete") };
        // The command is run with no parameter; the message to delete is left to the view model.
        delete.Click += (sender, args) => ViewModel.DeleteMessage.Execute(null);
        layout.AddView(delete, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

        var input = new MessageInputView(Context);
        input.BindWith(ViewModel.ReplyContent, Subscriptions);
        layout.AddView(input, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

        return layout;
    }

    /// <summary>
    /// The thread's loaded messages, each in the row of its side (the signed-in user's or the
    /// other's); the list follows the collection's changes.
    /// </summary>
    private class ThreadAdapter : RecyclerView.Adapter
    {
        private readonly MessageViewModel root;
        private readonly CompositeDisposable subscriptions;

        public ThreadAdapter(MessageViewModel root, CompositeDisposable subscriptions)
        {
            this.root = root;
            this.subscriptions = subscriptions;
            // Any change to the items redraws every row rather than just the changed ones.
            root.Thread.Items.Changed += (sender, args) => NotifyDataSetChanged();
        }

        public override int ItemCount => root.Thread.Items.Count;

        /// <summary>
        /// View type 1 marks the user's own messages and 0 marks the others; OnCreateViewHolder
        /// turns it back into the flag.
        /// </summary>
        public override int GetItemViewType(int position) => root.Thread.Items[position].IsAuthor ? 1 : 0;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) =>
            MessageItemViewHolder.Create(root, parent, subscriptions, viewType == 1, root.Actions);

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) =>
            ((MessageItemViewHolder)holder).Set(root.Thread.Items[position]);
    }

    private class LoadMoreAtEnd : RecyclerView.OnScrollListener
    {
        private readonly InfiniteCollectionEx<MessageItemViewModel> thread;

        public LoadMoreAtEnd(InfiniteCollectionEx<MessageItemViewModel> thread) => this.thread = thread;

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            // Fires once the last visible position reaches the final item, e.g. position 19 of 20.
            // In an empty list the position is -1 and Count - 1 is -1, so it asks for more as
            // well.
            if (recyclerView.GetLayoutManager() is LinearLayoutManager manager && manager.FindLastVisibleItemPosition() >= thread.Count - 1)
                thread.LoadMoreIfAny();
        }
    }
}
