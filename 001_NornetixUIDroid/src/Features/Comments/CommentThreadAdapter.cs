/*
 * Turns a comment thread's item list into RecyclerView rows and keeps them in step with it. Each
 * item's runtime type picks a view type and a holder, and binding hands the item to that holder.
 * The holder also listens to the item's own property changes so it can redraw itself. Between
 * lifecycle create and destroy, the list's collection changes become the matching Notify calls.
 * Scroll requests are shifted by the rows of any adapters ahead of this one in a ConcatAdapter.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Comments.Threads;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Framework.Lifecycle;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.Comments;

/// <summary>
/// Rows of a comment thread: its comments, loaders, links to subthreads and the no-comments line,
/// following Thread.Items from the lifecycle's creation to its destruction.
/// </summary>
public class CommentThreadAdapter : RecyclerAdapter, ISimpleLifecycleObserver
{
    /// <summary>
    /// View type codes. GetItemViewType and OnCreateViewHolder must map them the same way, and in
    /// both an item that is not a comment, loader or subthread falls to the no-comments code and
    /// holder.
    /// </summary>
    private const int CommentType = 1;
    private const int LoaderType = 2;
    private const int SubthreadType = 3;
    private const int NoCommentsType = 4;

    private readonly CommentThread thread;
    /// <summary>
    /// Set while attached and cleared on detach; ScrollTo reads it and does nothing when it is
    /// null.
    /// </summary>
    private RecyclerView recyclerView;

    public CommentThreadAdapter(Lifecycle lifecycle, CommentThread thread)
    {
        this.thread = thread;
        this.AttachTo(lifecycle);
    }

    public override int ItemCount => thread.Items.Count;

    public override int GetItemViewType(int position) => thread.Items[position] switch
    {
        CommentThread.CommentItem => CommentType,
        CommentThread.LoaderItem => LoaderType,
        CommentThread.SubthreadItem => SubthreadType,
        _ => NoCommentsType
    };

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) => viewType switch
    {
        CommentType => new CommentHolder(parent),
        LoaderType => new LoaderHolder(parent),
        SubthreadType => new SubthreadHolder(parent),
        _ => new NoCommentsHolder(parent)
    };

    /// <summary>
    /// Every holder made above derives from ItemHolder, which is what lets this cast hold.
    /// </summary>
    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        ((ItemHolder)holder).Bind(thread.Items[position]);
    }

    public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
    {
        this.recyclerView = recyclerView;
    }

    public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
    {
        this.recyclerView = null;
    }

    void IDefaultLifecycleObserver.OnCreate(ILifecycleOwner owner)
    {
        // Items may have changed before the subscription, so the rows are rebuilt once.
        NotifyDataSetChanged();
        thread.Items.CollectionChanged += OnItemsChanged;
    }

    void IDefaultLifecycleObserver.OnDestroy(ILifecycleOwner owner)
    {
        // The thread's event keeps a reference to this handler, so removing it here stops changes
        // from reaching the adapter after the lifecycle ends.
        thread.Items.CollectionChanged -= OnItemsChanged;
    }

    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Each change goes out as the narrowest matching notification, so untouched rows keep
        // their holders. A Reset, or any action not listed, rebuilds every row.
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                NotifyItemRangeInserted(e.NewStartingIndex, e.NewItems.Count);
                // The thread asks to bring new comments (a sent reply, an expanded branch) into view.
                if (thread.ItemsUpdateFlags.HasFlag(CommentThread.UpdateFlags.ScrollToNew))
                    ScrollTo(e.NewStartingIndex);
                break;
            case NotifyCollectionChangedAction.Remove:
                // Removal uses the old indices, because the items are no longer in the list.
                NotifyItemRangeRemoved(e.OldStartingIndex, e.OldItems.Count);
                break;
            case NotifyCollectionChangedAction.Move:
                NotifyItemMoved(e.OldStartingIndex, e.NewStartingIndex);
                if (thread.ItemsUpdateFlags.HasFlag(CommentThread.UpdateFlags.Animate))
                    ScrollTo(e.NewStartingIndex);
                break;
            case NotifyCollectionChangedAction.Replace:
                // A replaced item keeps its position and is rebound in place, so its holder picks
                // up the new item through Bind.
                NotifyItemRangeChanged(e.NewStartingIndex, e.NewItems.Count);
                break;
            default:
                NotifyDataSetChanged();
                break;
        }
    }

    /// <summary>
    /// Positions are the thread's; in a ConcatAdapter the rows of the adapters before this one come
    /// first.
    /// </summary>
    private void ScrollTo(int position)
    {
        if (recyclerView == null)
            return;
        // Example: in a ConcatAdapter holding a header adapter with 2 rows and then this one,
        // thread position 5 becomes 5 + 2 = 7. The loop stops at this adapter, so adapters after
        // it add nothing.
        if (recyclerView.GetAdapter() is ConcatAdapter concat)
        {
            foreach (var adapter in concat.Adapters)
            {
                if (adapter == this)
                    break;
                position += adapter.ItemCount;
            }
        }
        recyclerView.SmoothScrollToPosition(position);
    }

    /// <summary>
    /// A row that shows one item at a time; what it subscribed to for the previous item ends on
    /// rebinding and recycling.
    /// </summary>
    private abstract class ItemHolder : RecyclerView.ViewHolder, IRecycledObserver
    {
        private readonly IndentView indent;
        private CommentThread.IIndentedItem indented;
        private INotifyPropertyChanged observed;

        /// <summary>
        /// The row layout is built here and handed to the private constructor so that base(row)
        /// receives it. The private constructor then fills it with an indent column on the left and
        /// a content column.
        /// </summary>
        protected ItemHolder(ViewGroup parent) : this(new LinearLayout(parent.Context) { Orientation = Orientation.Horizontal })
        {
        }

        private ItemHolder(LinearLayout row) : base(row)
        {
            // Full width and as tall as its content, set as RecyclerView.LayoutParams, the type
            // RecyclerView expects on its children.
            row.LayoutParameters = new RecyclerView.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            var context = row.Context;

            indent = new IndentView(context)
            {
                IndentWidth = context.GetPx(16f),
                IndentOffset = context.GetPx(8f),
                LineColor = Android.Graphics.Color.LightGray
            };
            // A tap on a line folds the ancestor it stands for: the rightmost line is the parent.
            indent.OnLineClick += (sender, args) => indented?.Toggle(indented.Level - args.Level);
            row.AddView(indent, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent));

            Content = new LinearLayout(context) { Orientation = Orientation.Vertical };
            var padding = context.GetPx(8f);
            Content.SetPadding(padding, padding, padding, padding);
            // A width of 0 with weight 1 gives the content column all the width left after the
            // indent lines.
            row.AddView(Content, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.WrapContent, 1f));
        }

        protected LinearLayout Content { get; }

        /// <summary>
        /// Each call appends below what Content already holds, so the order of calls in a subclass
        /// constructor sets the vertical order of its lines.
        /// </summary>
        protected TextView AddText(float size = 14f)
        {
            var text = new TextView(Content.Context);
            text.SetTextSize(Android.Util.ComplexUnitType.Sp, size);
            Content.AddView(text, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
            return text;
        }

        public void Bind(CommentThread.Item item)
        {
            // Drops the previous item's PropertyChanged subscription before the new item is shown,
            // so a later change on the old item can no longer redraw this row.
            OnRecycle();
            // Items that are not IIndentedItem leave this null, which gives no indent lines and
            // makes line taps do nothing.
            indented = item as CommentThread.IIndentedItem;
            // Top-level items (level 1) have no lines; each deeper level adds one.
            indent.SetLevel(Math.Max(0, (indented?.Level ?? 1) - 1));
            Set(item);
            // Only items that raise PropertyChanged are observed; any other item is drawn once per
            // bind.
            if (item is INotifyPropertyChanged notifying)
            {
                observed = notifying;
                observed.PropertyChanged += OnItemPropertyChanged;
            }
        }

        /// <summary>
        /// Also called at the start of Bind. A second call in a row does nothing, because observed
        /// has been cleared.
        /// </summary>
        public void OnRecycle()
        {
            if (observed != null)
                observed.PropertyChanged -= OnItemPropertyChanged;
            observed = null;
        }

        /// <summary>
        /// Any property change redraws the whole row from the sender.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) => Set((CommentThread.Item)sender);

        protected abstract void Set(CommentThread.Item item);
    }

    /// <summary>
    /// Besides the item itself, it listens to the comment's Rating and Sending objects, and their
    /// changes redraw the row through OnStateChanged.
    /// </summary>
    private class CommentHolder : ItemHolder
    {
        private readonly TextView author;
        private readonly TextView date;
        private readonly TextView text;
        private readonly TextView score;
        private readonly TextView sending;
        private readonly Button reply;
        private readonly Button toggle;
        private CommentThread.CommentItem comment;
        private INotifyPropertyChanged rating;
        private INotifyPropertyChanged sendingState;

        public CommentHolder(ViewGroup parent) : base(parent)
        {
            author = AddText(15f);
            date = AddText(12f);
            text = AddText();
            // Links in the text respond to taps, opened through the comments' link handling.
            text.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            score = AddText(12f);
            score.Click += (sender, args) => comment?.Rating?.Rate?.Execute(null);
            sending = AddText(12f);
            sending.Click += (sender, args) => comment?.Sending?.Retry();

            var actions = new LinearLayout(Content.Context) { Orientation = Orientation.Horizontal };
            reply = new Button(Content.Context);
            reply.SetText(Resource.String.comment_reply);
            reply.Click += (sender, args) => comment?.Reply();
            actions.AddView(reply);
            toggle = new Button(Content.Context);
            toggle.Click += (sender, args) => comment?.Toggle();
            actions.AddView(toggle);
            Content.AddView(actions);
        }

        protected override void Set(CommentThread.Item item)
        {
            // A redraw for the same comment skips this block, so the Rating and Sending
            // subscriptions change only when a different comment is bound. The old objects are
            // unsubscribed first so they stop redrawing this row.
            if (comment != item)
            {
                if (rating != null)
                    rating.PropertyChanged -= OnStateChanged;
                if (sendingState != null)
                    sendingState.PropertyChanged -= OnStateChanged;
                comment = (CommentThread.CommentItem)item;
                rating = comment.Rating;
                sendingState = comment.Sending;
                if (rating != null)
                    rating.PropertyChanged += OnStateChanged;
                if (sendingState != null)
                    sendingState.PropertyChanged += OnStateChanged;
            }

            var message = comment.Message;
            // A missing author gives an empty line rather than a lone space.
            author.Text = message?.Author == null ? string.Empty : $"{message.Author.FirstName} {message.Author.LastName}";
            date.Text = message?.Date.DateTimeString();
            // A comment the user voted down below 3 is hidden.
            text.Visibility = comment.Rating?.Hidden == true ? ViewStates.Gone : ViewStates.Visible;
            text.TextFormatted = Helpers.TextFormattingUtil.GetMessageFormatted(message?.Text, Core.Presentation.Comments.CommentLinksHandler.OpenUrl);
            score.Visibility = comment.Rating == null ? ViewStates.Gone : ViewStates.Visible;
            if (comment.Rating != null)
                score.Text = $"{comment.Rating.Score.Average:0.#} ({comment.Rating.Score.VotesCount})";

            var state = comment.Sending?.State;
            // With no Sending object or a Waiting state the line is hidden. A Failed state shows
            // the failure text, which a tap retries, and any other state shows the sending text.
            sending.Visibility = state == null || state == AsyncOperationState.Waiting ? ViewStates.Gone : ViewStates.Visible;
            sending.SetText(state == AsyncOperationState.Failed ? Resource.String.comment_sending_failed : Resource.String.comment_sending);

            // The toggle appears only when the comment has replies, and its text follows Expanded.
            toggle.Visibility = comment.HasReplies ? ViewStates.Visible : ViewStates.Gone;
            toggle.SetText(comment.Expanded ? Resource.String.comment_hide_replies : Resource.String.comment_show_replies);
        }

        private void OnStateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (comment != null)
                Set(comment);
        }
    }

    /// <summary>
    /// Shows a spinner while its page is loading; otherwise it shows a button that loads the page,
    /// or retries after a failure.
    /// </summary>
    private class LoaderHolder : ItemHolder
    {
        private readonly ProgressBar progress;
        private readonly Button more;
        private CommentThread.LoaderItem loader;

        public LoaderHolder(ViewGroup parent) : base(parent)
        {
            progress = new ProgressBar(Content.Context) { Indeterminate = true };
            Content.AddView(progress, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
            more = new Button(Content.Context);
            more.Click += (sender, args) => loader?.Load();
            Content.AddView(more);
        }

        protected override void Set(CommentThread.Item item)
        {
            // True when this holder is set to a different loader than last time. Redraws from the
            // loader's own PropertyChanged pass the same item and leave it false, so an automatic
            // load starts at most once per binding.
            var first = loader != item;
            loader = (CommentThread.LoaderItem)item;
            progress.Visibility = loader.State == AsyncOperationState.Running ? ViewStates.Visible : ViewStates.Gone;
            more.Visibility = loader.State == AsyncOperationState.Running ? ViewStates.Gone : ViewStates.Visible;
            more.SetText(loader.State == AsyncOperationState.Failed ? Resource.String.comment_retry : Resource.String.comment_load_more);
            // An automatic loader loads its page as soon as it comes into view.
            if (first && loader.Auto && loader.State == AsyncOperationState.Waiting)
                loader.Load();
        }
    }

    private class SubthreadHolder : ItemHolder
    {
        private CommentThread.SubthreadItem subthread;

        public SubthreadHolder(ViewGroup parent) : base(parent)
        {
            var open = new Button(Content.Context);
            open.SetText(Resource.String.comment_open_subthread);
            open.Click += (sender, args) => subthread?.Open();
            Content.AddView(open);
        }

        /// <summary>
        /// Only keeps the item for the button's tap; the row's content never changes with it.
        /// </summary>
        protected override void Set(CommentThread.Item item) => subthread = (CommentThread.SubthreadItem)item;
    }

    private class NoCommentsHolder : ItemHolder
    {
        public NoCommentsHolder(ViewGroup parent) : base(parent)
        {
            AddText().SetText(Resource.String.comment_no_comments);
        }

        /// <summary>
        /// Nothing to redraw: the text is fixed when the holder is made.
        /// </summary>
        protected override void Set(CommentThread.Item item)
        {
        }
    }
}
