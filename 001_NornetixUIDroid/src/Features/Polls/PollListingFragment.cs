using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;

using GalaSoft.MvvmLight.Helpers;

using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.BindingHelpers;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Polls;

/// <summary>
/// Displays a listing of polls.
/// </summary>
public class PollListingFragment : BaseFragment
{
    private RecyclerView recyclerView;

    private SimpleViewAdapter headerAdapter;
    private SimpleViewAdapter footerAdapter;

    private Adapter adapter;

    private SwipeRefreshLayout? refreshLayout;

    /// <summary>
    /// Listing of the polls.
    /// </summary>
    private PollListing? listing;
    /// <summary>
    /// Accessing the listing before SetListing throws rather than returning null.
    /// </summary>
    public PollListing Listing => listing ?? throw new InvalidOperationException("Listing is not set. Ensure to call SetListing() first.");
    public void SetListing(PollListing listing)
    {
        this.listing = listing;
    }

    public void SetHeader(View header)
    {
        // The header adapter exists only after the view is created, so the assignment is deferred
        // until then and runs once.
        this.RunOnceWhenViewCreated(() => headerAdapter.View = header);
    }

    public void SetFooter(View footer)
    {
        // Deferred for the same reason as the header: the footer adapter is not ready before the
        // view exists.
        this.RunOnceWhenViewCreated(() => footerAdapter.View = footer);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        this.recyclerView = new RecyclerView(Context);
        this.recyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
        // Declares that content changes do not alter the RecyclerView's own size, letting it skip
        // relayout of the parent.
        this.recyclerView.HasFixedSize = true;

        // The RecyclerView is wrapped in a swipe-to-refresh container, and that container is
        // wrapped again, so the returned root is not the RecyclerView itself.
        this.refreshLayout = this.recyclerView.MakeRefreshable();

        return this.refreshLayout.MakeRelative();
    }

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // The header set from outside (an event's banner), the polls under their own header row,
        // and the footer, as one list; a tapped poll opens through the listing's ViewPoll. The
        // adapter tells its rows by their own view types, so the types are not isolated.
        this.recyclerView.SetAdapter(new ConcatAdapter(
            new ConcatAdapter.Config.Builder().SetIsolateViewTypes(false).Build(),
            this.headerAdapter = new SimpleViewAdapter(Resource.Id.header_spacer),
            this.adapter = new Adapter(Listing.Polls) { OnItemClick = item => Listing.ViewPoll.Execute(item) },
            this.footerAdapter = new SimpleViewAdapter(Resource.Id.footer_progress)));

        ((INotifyCollectionChanged)Listing.Polls).CollectionChanged += OnPollsChanged;
        Bindings.Add(this.SetBinding(() => Listing.Load.State).WhenSourceChanges(ShowLoadState));
        Bindings.Add(new RefreshLayoutBinding(this.refreshLayout!, Listing.Refresh));
    }

    public override void OnDestroyView()
    {
        ((INotifyCollectionChanged)Listing.Polls).CollectionChanged -= OnPollsChanged;
        base.OnDestroyView();
    }

    private void OnPollsChanged(object? sender, NotifyCollectionChangedEventArgs e) => this.adapter.NotifyDataSetChanged();

    private void ShowLoadState()
    {
        // Reflects the listing's load state on the fragment's root view; requires the listing to
        // be set.
        View.ShowStateOf(Listing.Load);
    }

    /// <summary>
    /// Adapter for displaying texts in the recyclerView of this fragment.
    /// </summary>
    private class Adapter : RecyclerAdapter
    {
        private const int HeaderViewType = 1;
        private const int PollItemViewType = 2;

        /// <summary>
        /// List of Poll.
        /// </summary>
        private readonly IList<PollListItem> items;

        private RecyclerView.ItemDecoration? decoration;

        public Adapter(IList<PollListItem> items)
        {
            this.items = items;
        }

        /// <summary>
        /// Event handler for click action in a row.
        /// </summary>
        public Action<PollListItem>? OnItemClick { get; set; }

        /// <summary>
        /// Determine the count of items in the list. Always assume the header item exists at the position zero.
        /// </summary>
        public override int ItemCount => this.items.Count + 1;

        /// <summary>
        /// Determine the view type based on the position of the item. Always assume the position zero is the header item.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position == 0 ? HeaderViewType : PollItemViewType;
        }

        /// <summary>
        /// Determine the data value based on the position of the item. This is adjusted with the header offset.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Header rows have nothing to bind; only poll rows get their text set.
            if (holder.ItemViewType == PollItemViewType)
            {
                var viewHolder = (PollListItemViewHolder)holder;
                var item = this.GetItemByAdpaterPosition(position);

                // Adapter positions start at 1 for polls because the header occupies 0, so the
                // first poll shows "1", the second "2", without adding an offset.
                viewHolder.SequenceNumber.Text = position.ToString();
                viewHolder.Identifier.Text = item.Identifier;
                viewHolder.Question.Text = item.Question;
                viewHolder.Date.Text = item.Date;
            }
        }

        /// <summary>
        /// Create view holder.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch (viewType)
            {
                case HeaderViewType:
                {
                    return SimpleViewHolder.Create(parent, Resource.Layout.PollHeaderView);
                }

                case PollItemViewType:
                {
                    var holder = PollListItemViewHolder.Create(parent);

                    holder.ItemView.Click += (sender, args) =>
                    {
                        // A holder being removed or not yet bound reports NoPosition, and looking
                        // it up would subtract 1 from it and index out of range, so the click is
                        // ignored then.
                        if (holder.BindingAdapterPosition != RecyclerView.NoPosition)
                        {
                            // The position is read at click time rather than captured when the
                            // holder is created, because a recycled holder is rebound to different
                            // rows.
                            var item = this.GetItemByAdpaterPosition(holder.BindingAdapterPosition);
                            this.OnItemClick?.Invoke(item);
                        }
                    };

                    return holder;
                }
            }

            // Unknown view types fall back to an empty holder instead of returning null to
            // RecyclerView.
            return EmptyViewHolder.Create(parent);
        }

        /// <summary>
        /// Decorate the <see cref="RecyclerView"/> after this adapter is attached to it.
        /// </summary>
        public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
        {
            // The decoration is built once and reused, so reattaching the adapter does not create
            // a second decorator instance.
            if (this.decoration == null)
            {
                var context = recyclerView.Context;
                var decorator = new InsetDividerItemDecorator(context);
                decorator.SetDrawable(DrawableFactory.DefaultListDivider(context));
                decorator.SetInsetsProvider(new Provider());
                this.decoration = decorator;
            }

            // Each attach adds the decoration, and the matching detach removes the same instance.
            recyclerView.AddItemDecoration(this.decoration);
        }

        /// <summary>
        /// Detache the decoration from <see cref="RecyclerView"/> when <see cref="RecyclerView"/> is detached
        /// from this adapter.
        /// </summary>
        public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
        {
            recyclerView.RemoveItemDecoration(this.decoration);
        }

        /// <summary>
        /// Get the item from the list by the position value of the <see cref="RecyclerAdapter"/>. Always assume
        /// the first item in <see cref="RecyclerView"/> is the header an item is reserved by this adapter.
        /// </summary>
        private PollListItem GetItemByAdpaterPosition(int position)
        {
            // Subtracts the header slot: adapter position 1 maps to items[0], position 3 to
            // items[2]. Position 0 would give index -1 and throw, so this is only called for poll
            // rows.
            return this.items[position - 1];
        }

        /// <summary>
        /// View holder for each Poll item.
        /// </summary>
        private class PollListItemViewHolder : RecyclerView.ViewHolder
        {
            private PollListItemViewHolder(View itemView) : base(itemView)
            {
                this.SequenceNumber = itemView.FindViewById<TextView>(Resource.Id.sequenceNumber)!;
                this.Identifier = itemView.FindViewById<TextView>(Resource.Id.identifier)!;
                this.Question = itemView.FindViewById<TextView>(Resource.Id.question)!;
                this.Date = itemView.FindViewById<TextView>(Resource.Id.date)!;
            }

            /// <summary>
            /// Holder for the sequence number.
            /// </summary>
            public TextView SequenceNumber { get; }

            /// <summary>
            /// Holder for the identifier.
            /// </summary>
            public TextView Identifier { get; }

            /// <summary>
            /// Holder for the question.
            /// </summary>
            public TextView Question { get; }

            /// <summary>
            /// Holder for the date.
            /// </summary>
            public TextView Date { get; }

            /// <summary>
            /// Create this holder.
            /// </summary>
            public static PollListItemViewHolder Create(ViewGroup parent)
            {
                var inflater = LayoutInflater.From(parent.Context);
                var view = inflater.Inflate(Resource.Layout.PollListItemView, parent, false)!;

                return new PollListItemViewHolder(view);
            }
        }

        /// <summary>
        /// Provides inset provider for this adapter. Always assume the first index in <see cref="RecyclerView"/> is
        /// the header and header doesn't have dividers.
        /// </summary>
        private class Provider : InsetDividerItemDecorator.InsetsProvider
        {
            public override bool ViewHasDivider(RecyclerView parent, View view)
            {
                var vh = parent.GetChildViewHolder(view);
                // Rows from other adapters sharing the RecyclerView, and the header at position 0,
                // get no divider; every poll row does.
                return vh.BindingAdapter is Adapter
                    && vh.BindingAdapterPosition != 0;
            }
        }
    }
}
