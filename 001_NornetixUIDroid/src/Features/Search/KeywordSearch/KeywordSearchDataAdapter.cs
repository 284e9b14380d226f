/*
 * Adapts the keyword search result collection to a RecyclerView and adds one extra row at position
 * 0 for a header view supplied through SetHeader. Every other position maps to item index position
 * minus one. The first non-null kind field of the hit picks the view type, and the view type picks
 * the layout and holder. Layout-based cards are wrapped in CardHolder and receive data through
 * UpdateData. Articles use ArticleItemViewHolder, and unknown kinds get an empty holder. A tap on
 * a card or an article sends its hit to the panel's ShowSearchItem command.
 */
using System;

using Android.Content;
using Android.Views;

using AndroidX.RecyclerView.Widget;

using Nornetix.Core.Data.Searching;
using Nornetix.Core.Presentation.Search.KeywordSearch.Models;
using Nornetix.UI.Droid.Features.Articles;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.ViewHolders;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch
{
    /// <summary>
    /// Keyword search results: the header (the filters panel) first, then one card per hit, by the
    /// hit's kind. Tapping a card opens the hit.
    /// </summary>
    public class KeywordSearchDataAdapter : InfiniteCollectionAdapter<KeywordSearchHit>
    {
        /// <summary>
        /// View type ids. Each value selects one case in OnCreateItemViewHolder, and the header id
        /// is returned only for position 0.
        /// </summary>
        private const int HeaderViewType = 0;
        private const int VideoViewType = 1;
        private const int UserViewType = 2;
        private const int TopicViewType = 3;
        private const int TechniqueGuideViewType = 4;
        private const int QuestionViewType = 5;
        private const int PodcastViewType = 6;
        private const int ArticleViewType = 7;
        private const int OtherViewType = 8;

        private readonly Context context;
        private readonly KeywordSearchPanelViewModel panel;
        /// <summary>
        /// The view hosted by the header row. It may be null, which leaves the row empty.
        /// </summary>
        private View header;

        public KeywordSearchDataAdapter(Context context, KeywordSearchPanelViewModel panel) : base(panel.Collection)
        {
            this.context = context;
            this.panel = panel;
        }

        /// <summary>
        /// Keeps the loading row collapsed while more results load; this list shows no loading
        /// row, so it is always so.
        /// </summary>
        public bool IsLoaderAlwaysCollapsed { get; set; }

        /// <summary>
        /// The base count plus one for the header row, so the header shows even when there are no
        /// hits.
        /// </summary>
        public override int ItemCount => base.ItemCount + 1;

        public void SetHeader(View header)
        {
            this.header = header;
            // Only row 0 is refreshed. Binding that row moves the view into the row's frame.
            NotifyItemChanged(0);
        }

        /// <summary>
        /// Position 1 is item 0, so position 5 shows item 4. PositionForItemIndex adds the one
        /// back.
        /// </summary>
        protected override int ItemIndexForPosition(int position) => position - 1;

        protected override int PositionForItemIndex(int index) => index + 1;

        public override int GetItemViewType(int position)
        {
            if (position == 0)
                return HeaderViewType;

            // The checks run in a fixed order, so a hit with several kind fields set takes the
            // first match. For example, a hit with both VideoHit and ArticleHit set gets a video
            // card. A hit with none of them set gets OtherViewType.
            var hit = Collection.Items[ItemIndexForPosition(position)];
            if (hit.VideoHit != null)
                return VideoViewType;
            if (hit.UserHit != null)
                return UserViewType;
            if (hit.TopicHit != null)
                return TopicViewType;
            if (hit.TechniqueGuideHit != null)
                return TechniqueGuideViewType;
            if (hit.QuestionHit != null)
                return QuestionViewType;
            if (hit.PodcasHit != null)
                return PodcastViewType;
            if (hit.ArticleHit != null)
                return ArticleViewType;
            return OtherViewType;
        }

        protected override RecyclerView.ViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            switch (viewType)
            {
                case HeaderViewType:
                    // The header row starts as an empty frame as wide as the list. Its content is
                    // added at bind time, so the same frame can host whatever header SetHeader
                    // gave last.
                    return new HeaderHolder(new Android.Widget.FrameLayout(parent.Context)
                    {
                        LayoutParameters = new RecyclerView.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
                    });
                case VideoViewType:
                    return CreateCard(parent, Resource.Layout.keyword_search_video, new VideoKeywordSearchViewHolder(context));
                case UserViewType:
                    return CreateCard(parent, Resource.Layout.keyword_search_user, new UserKeywordSearchViewHolder(context));
                case TopicViewType:
                    return CreateCard(parent, Resource.Layout.keyword_search_topic, new TopicKeywordSearchViewHolder(context));
                case TechniqueGuideViewType:
                    return CreateCard(parent, Resource.Layout.keyword_search_technique_guide, new TechniqueGuideKeywordSearchViewHolder(context));
                case QuestionViewType:
                    return CreateCard(parent, Resource.Layout.keyword_search_question, new QuestionKeywordSearchViewHolder(context));
                case PodcastViewType:
                    // The podcast card also receives the panel's PodcastPlaybacks.
                    return CreateCard(parent, Resource.Layout.keyword_search_podcast, new PodcastKeywordSearchViewHolder(context, panel.PodcastPlaybacks));
                case ArticleViewType:
                    // Articles use their own holder instead of a CardHolder, so the click handler
                    // is attached here rather than in CreateCard.
                    var article = ArticleItemViewHolder.Create(parent, true);
                    AttachClick(article);
                    return article;
                default:
                    // Unknown kinds get EmptyViewHolder's view and no click handler.
                    return EmptyViewHolder.Create(parent);
            }
        }

        protected override void OnBindItemViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Dispatches on the holder's type rather than the view type. Positions after 0 are
            // mapped back to item indexes.
            switch (holder)
            {
                case HeaderHolder headerHolder:
                    headerHolder.SetContent(header);
                    break;
                case CardHolder card:
                    // Cards receive the whole hit, while articles receive only its ArticleHit.
                    card.Card.UpdateData(Collection.Items[ItemIndexForPosition(position)]);
                    break;
                case ArticleItemViewHolder article:
                    article.Bind(Collection.Items[ItemIndexForPosition(position)].ArticleHit);
                    break;
            }
        }

        private CardHolder CreateCard(ViewGroup parent, int layoutId, BaseKeywordSearchViewHolder card)
        {
            // The view is inflated against the parent for its layout parameters but not attached,
            // because RecyclerView attaches item views itself.
            var view = LayoutInflater.From(parent.Context).Inflate(layoutId, parent, false);
            // The card is initialized with the inflated view before the holder wraps it.
            card.Initialize(view);
            var holder = new CardHolder(view, card);
            AttachClick(holder);
            return holder;
        }

        private void AttachClick(RecyclerView.ViewHolder holder)
        {
            // One handler is added per holder when the holder is created, so rebinding a holder
            // never stacks a second handler.
            holder.ItemView.Click += (sender, args) =>
            {
                // The position is read at tap time, as recycled holders move between rows.
                var position = holder.BindingAdapterPosition;
                // Taps that arrive while the holder has no position, or on the header row, are
                // ignored. Otherwise the item index is the position minus one, so position 3 opens
                // item 2.
                if (position == RecyclerView.NoPosition || position == 0)
                    return;
                panel.ShowSearchItem.Execute(Collection.Items[ItemIndexForPosition(position)]);
            };
        }

        /// <summary>
        /// Pairs a row view with the card object that fills it.
        /// </summary>
        private class CardHolder : RecyclerView.ViewHolder
        {
            public CardHolder(View itemView, BaseKeywordSearchViewHolder card) : base(itemView)
            {
                Card = card;
            }

            public BaseKeywordSearchViewHolder Card { get; }
        }

        /// <summary>
        /// The header row: a frame whose only child is the current header view.
        /// </summary>
        private class HeaderHolder : RecyclerView.ViewHolder
        {
            private readonly Android.Widget.FrameLayout frame;

            public HeaderHolder(Android.Widget.FrameLayout frame) : base(frame)
            {
                this.frame = frame;
            }

            public void SetContent(View content)
            {
                // If the view is already in this frame, nothing changes, so every rebind avoids
                // removing and re-adding it.
                if (content?.Parent == frame)
                    return;

                // The frame is cleared before the null check, so a null header empties the row.
                frame.RemoveAllViews();
                // A null header leaves the frame empty. Otherwise the view is detached from any
                // other parent first, because Android allows a view only one parent, for example
                // when the header moves from an old frame to a new one.
                if (content == null)
                    return;

                (content.Parent as ViewGroup)?.RemoveView(content);
                frame.AddView(content, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            }
        }
    }
}
