/*
 * Shows an infinite article collection as a vertical RecyclerView, with an optional header row on
 * top and a loading row always at the bottom. BehaviorFor builds the private adapter against the
 * view model and installs it. It gives the adapter the view's Header and a click action that opens
 * the article through the navigation service. The adapter tracks item changes through a
 * CollectionChangeHandler, refreshes the loading row when LoadMore changes state, and adds a
 * scroll listener while attached. Destroy must be called to unhook the adapter from the
 * collection's events.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Behaviors;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Helpers;
using System;

namespace Nornetix.UI.Droid.Features.Articles.ArticleSetControls
{
    public class ArticleSetView : RecyclerView
    {
        private Adapter? adapter;

        public ArticleSetView(Context context) : base(context) 
        { 
            // Item changes never resize the list itself, so RecyclerView can skip relaying out the
            // list on adapter updates.
            this.HasFixedSize = true;
            this.SetLayoutManager(new LinearLayoutManager(
                this.Context,
                LinearLayoutManager.Vertical,
                false));
            // With no item animator, inserts, removals and loading-row refreshes appear at once,
            // without animation.
            this.SetItemAnimator(null);
        }

        /// <summary>
        /// Must be set at construction; BehaviorFor reads it when its action runs and hands it to
        /// the adapter.
        /// </summary>
        public required View Header { get; set; }

        public BehaviorSet<InfiniteCollectionEx<ArticleListItem>, ArticleSetView> BehaviorFor(
            InfiniteCollectionEx<ArticleListItem> vm)
        {
            return new BehaviorSet<InfiniteCollectionEx<ArticleListItem>, ArticleSetView>(vm, this)
                .With(
                    x =>
                    {
                        // Resolved when the behavior runs and captured by the click action below.
                        var navigation = Nornetix.CrossCutting.ObjectFactory.Instance.Get<Core.Presentation.INavigationService>();
                        // Setting Header in the initializer runs its setter, which calls
                        // NotifyDataSetChanged before the adapter is attached.
                        x.View.adapter = new Adapter(x.ViewModel)
                        {
                            Header = this.Header,
                            OnArticleClick =
                                article => navigation.ShowArticle(article),
                        };
                        x.View.SetAdapter(x.View.adapter);
                    });
        }

        public void Destroy()
        {
            // Null-conditional because the adapter exists only once the behavior built by
            // BehaviorFor has run.
            this.adapter?.Destroy();
        }

        /// <summary>
        /// Positions are laid out as header (if set), then articles, then the loader row. For
        /// example, with a header and 3 articles: 0 is the header, 1 to 3 are indices 0 to 2, 4 is
        /// the loader, and ItemCount is 5.
        /// </summary>
        private class Adapter : Nornetix.UI.Droid.Framework.Recycling.RecyclerAdapter
        {
            private readonly CollectionChangeHandler handler;
            private readonly InfiniteCollectionEx<ArticleListItem> collection;
            private readonly InfiniteCollectionScrollListener scrollListener;
            private View header;
            private const int HeaderViewType = -1;
            private const int ArticleViewType = 0;
            private const int LoaderViewType = -2;

            public Adapter(InfiniteCollectionEx<ArticleListItem> collection)
            {
                // Collection indices are shifted by the header offset, so a change at index 2 is
                // reported at position 3 when a header is present.
                this.handler = new CollectionChangeHandler(this) { GetItemPositionAt = this.GetArticlePosition };
                this.collection = collection;
                this.collection.Items.Changed += this.handler.OnCollectionChanged;
                this.collection.LoadMore.StateChanged += this.OnLoadingStateChanged;

                // Created once, then added to or removed from a RecyclerView as the adapter is
                // attached or detached.
                this.scrollListener = new InfiniteCollectionScrollListener(collection);
            }

            public View Header
            {
                get => this.header;
                set
                {
                    this.header = value;
                    // Adding or removing the header shifts every position, so the whole list is
                    // refreshed.
                    this.NotifyDataSetChanged();
                }
            }

            public Action<ArticleListItem> OnArticleClick { get; set; }

            public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
            {
                recyclerView.AddOnScrollListener(this.scrollListener);
            }

            public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
            {
                recyclerView.RemoveOnScrollListener(this.scrollListener);
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                if (holder.ItemViewType == ArticleViewType)
                {
                    var index = this.GetArticleIndex(position);
                    var article = this.collection.Items[index];
                    ((ArticleItemViewHolder)holder).Bind(article);
                }

                // The loader row is rebound on every LoadMore state change, and its content stays
                // hidden once the collection has nothing more to load.
                if (holder.ItemViewType == LoaderViewType)
                {
                    var containerViewHolder = (Nornetix.UI.Droid.Framework.Recycling.ContainerViewHolder)holder;

                    ((ViewGroup)containerViewHolder.ItemView).ShowStateOf(this.collection.LoadMore);
                    containerViewHolder.Content.Visibility =
                        this.collection.HasMore ? ViewStates.Visible : ViewStates.Gone;
                }
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                if (viewType == HeaderViewType)
                {
                    var headerHolder = Nornetix.UI.Droid.Framework.Recycling.ContainerViewHolder.Create(parent);
                    headerHolder.Content = this.header;

                    return headerHolder;
                }

                if (viewType == ArticleViewType)
                {
                    var holder = ArticleItemViewHolder.Create(parent, true);
                    holder.ItemView.Click += (sender, args) =>
                    {
                        // Read at click time, not captured at creation, because recycled holders
                        // move; it is NoPosition while the holder is being removed or not yet laid
                        // out.
                        var position = holder.BindingAdapterPosition;
                        if (position != RecyclerView.NoPosition)
                        {
                            this.OnArticleViewClick(this.GetArticleIndex(position));
                        }
                    };

                    return holder;
                }

                if (viewType == LoaderViewType)
                {
                    var viewHolder = Nornetix.UI.Droid.Framework.Recycling.ContainerViewHolder.Create(parent);
                    // Loader content is an empty RelativeLayout, matching the parent's width and
                    // 50 dp high.
                    viewHolder.SetContent(
                        new RelativeLayout(parent.Context),
                        ViewGroup.LayoutParams.MatchParent,
                        ContextExtensions.GetPx(parent.Context, 50));

                    return viewHolder;
                }

                return null;
            }

            public override int GetItemViewType(int position)
            {
                // Position 0 is the header only when one is set; any position past the last
                // article is the loader. With no header and no items, GetLastArticlePosition is
                // -1, so position 0 is the loader.
                if (position == 0 && this.header != null)
                {
                    //Header
                    return HeaderViewType;
                }
                else if (position > GetLastArticlePosition())
                {
                    // Loader
                    return LoaderViewType;
                }

                // Article
                return ArticleViewType;
            }

            /// <summary>
            /// One slot is always kept for the loader row, even when HasMore is false; the row then
            /// shows with its content hidden.
            /// </summary>
            public override int ItemCount => this.collection.Items.Count +
                (this.header != null ? 1 : 0) + 1/*loading indicator*/;

            /// <summary>
            /// Inverse pair: index = position minus the header offset, and position = index plus
            /// that offset.
            /// </summary>
            private int GetArticleIndex(int position) => position - (this.header != null ? 1 : 0);
            private int GetArticlePosition(int index) => index + (this.header != null ? 1 : 0);
            private int GetLastArticlePosition() => this.GetArticlePosition(this.collection.Items.Count - 1);
            /// <summary>
            /// Equals ItemCount - 1, the loader row.
            /// </summary>
            private int GetLoadingIndicatorPosition() => this.GetLastArticlePosition() + 1;

            private void OnArticleViewClick(int index)
            {
                var article = this.collection.Items[index];

                this.OnArticleClick?.Invoke(article);
            }

            private void OnLoadingStateChanged(object sender, EventArgs e)
            {
                // Only the loader row is rebound, so it can show the new LoadMore state.
                this.NotifyItemChanged(this.GetLoadingIndicatorPosition());
            }

            public void Destroy()
            {
                // Unsubscribes both collection events; the scroll listener is removed in
                // OnDetachedFromRecyclerView instead.
                this.collection.LoadMore.StateChanged -= this.OnLoadingStateChanged;
                this.collection.Items.Changed -= this.handler.OnCollectionChanged;
            }
        }
    }
}
