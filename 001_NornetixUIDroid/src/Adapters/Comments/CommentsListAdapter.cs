/*
 * Feeds a comments view model to a list, showing a single no-results row when the view model's
 * Total is zero. The constructor subscribes to the comments collection's Changed event, and every
 * change calls NotifyDataSetChanged. Each comment row gets a holder whose attachment callbacks
 * send image, video and article taps to the view model's ShowDocument, ShowVideo and ShowArticle
 * commands.
 */
using System;

using Android.Views;
using Android.Widget;

using Nornetix.Core.BusinessLogic.Comments;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Comments;
using Nornetix.UI.Droid.Adapters.Evidence;
using Android.Util;
using Android.Net;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Common;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Adapters.Comments
{
    public class CommentsListAdapter : BaseAdapter, IExpandableSectionAdapter
    {
        private CommentsViewModel viewModel;

        public CommentsListAdapter(CommentsViewModel viewModel)
        {
            this.viewModel = viewModel;
            this.viewModel.Comments.Changed += Comments_Changed;
        }

        /// <summary>
        /// A zero Total gives one placeholder row; otherwise the rows are the loaded comments. For
        /// example, Total 40 with 10 comments loaded gives 10 rows.
        /// </summary>
        public override int Count => this.viewModel.Total.Value == 0 ? 1 : this.viewModel.Comments.Count;
        public int ChildrenCount => this.Count;
        public string SectionName => Localizer.Localize("Comments");
        public int IconResourceId => Resource.Drawable.ic_action_comments;

        /// <summary>
        /// Evaluates to 2, covering type codes 0 and 1; values returned by GetItemViewType must
        /// stay below this count.
        /// </summary>
        public override int ViewTypeCount => _itemViewType + 1;

        public override long GetItemId(int position)
        {
            return position;
        }

        const int _itemViewType = 1;
        const int _noResultsViewType = 0;

        public override int GetItemViewType(int position)
        {
            if (position == 0 && this.viewModel.Total.Value == 0)
            {
                return _noResultsViewType;
            }

            return _itemViewType;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var layoutInflator = LayoutInflater.From(parent.Context);
            
            // The placeholder is inflated fresh and convertView is ignored, since that row has no
            // holder to reuse.
            if (this.viewModel.Total.Value == 0)
            {
                return layoutInflator.Inflate(Resource.Layout.viewNoResults, parent, false);
            }

            // A recycled view is reused only when it carries a CommentViewHolder, so a placeholder
            // view is never bound as a comment.
            View view = convertView != null && convertView.Tag is CommentViewHolder ? convertView :
                     layoutInflator.Inflate(Resource.Layout.CommentListItem, parent, false);

            var comment = this.viewModel.Comments[position];
            ResetViewUI(view, comment);
            return view;
        }

        public override Java.Lang.Object GetItem(int position) => position;

        public View ReuseView(View convertedView, int childPosition, ViewGroup parent)
        {
            return GetView(childPosition, convertedView, parent);
        }

        protected void ResetViewUI(View view, Comment model)
        {
            CommentViewHolder viewHolder = view.Tag as CommentViewHolder;
            if (viewHolder == null)
            {
                viewHolder = new CommentViewHolder(view);
                view.Tag = viewHolder;
            }
            // The callbacks are reassigned on every bind, so a recycled holder always routes to
            // this adapter's view model.
            viewHolder.ViewImageAttachment = this.ViewImageAttachment;
            viewHolder.ViewVideoAttachment = this.ViewVideoAttachment;
            viewHolder.ViewArticleAttachment = this.ViewArticleAttachment;
            viewHolder.UpdateData(model);
        }

        private void ViewVideoAttachment(ObjectLink objectLink)
        {
            this.viewModel.ShowVideo.Execute(objectLink);
        }

        private void ViewArticleAttachment(ArticleListItem articleListItem)
        {
            this.viewModel.ShowArticle.Execute(articleListItem);
        }

        private void ViewImageAttachment(RemoteFile remotefile)
        {
            this.viewModel.ShowDocument.Execute(remotefile);
        }

        /// <summary>
        /// Raised for any change to the comments collection; the list then rereads Count and
        /// rebinds its visible rows.
        /// </summary>
        private void Comments_Changed(object sender, CollectionChangeEventArgs e)
        {
            this.NotifyDataSetChanged();
        }
    }
}
