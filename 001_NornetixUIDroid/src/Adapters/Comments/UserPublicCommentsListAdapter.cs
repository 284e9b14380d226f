/*
 * Lists a user's public comments, showing a single no-results row when the view model's Total is
 * zero. The constructor subscribes to the comments collection's Changed event, and every change
 * calls NotifyDataSetChanged. Rows are inflated through the owning activity's LayoutInflater and
 * bound by a UserPublicCommentViewHolder cached in each view's Tag. ReuseView forwards to GetView.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Net;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Comments;
using Nornetix.UI.Droid.Framework.Text;
using Nornetix.Core.Presentation.Helpers;
using Nornetix.UI.Droid.Helpers;
using Java.Lang;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Adapters.Comments
{
    public class UserPublicCommentsListAdapter : BaseAdapter, IExpandableSectionAdapter
    {
        private readonly Activity _context;
        private UserPublicCommentsViewModel _viewModel;

        public UserPublicCommentsListAdapter(Activity context, UserPublicCommentsViewModel viewModel)
        {
            this._viewModel = viewModel;
            this._context = context;
            this._viewModel.Comments.Changed += Comments_Changed;
        }

        /// <summary>
        /// A zero Total gives one placeholder row; otherwise there is one row per loaded comment.
        /// </summary>
        public override int Count => (_viewModel.Total.Value == 0) ? 1 : _viewModel.Comments.Count;

        public int ChildrenCount => this.Count;

        public string SectionName => Localizer.Localize("Comments");

        public int IconResourceId => Resource.Drawable.ic_action_comments;

        public View ReuseView(View convertedView, int childPosition, ViewGroup parent)
        {
            return GetView(childPosition, convertedView, parent);
        }

        protected void ResetViewUI(View view, UserPublicComment model)
        {
            UserPublicCommentViewHolder viewHolder = view.Tag as UserPublicCommentViewHolder;
            if (viewHolder == null)
            {
                viewHolder = new UserPublicCommentViewHolder(view);
                view.Tag = viewHolder;
            }
            viewHolder.UpdateData(model);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        const int _itemViewType = 1;
        const int _noResultsViewType = 0;

        public override int GetItemViewType(int position)
        {
            // Only position 0 can be the placeholder, and it is one only while Total is zero.
            if (position == 0 && this._viewModel.Total.Value == 0)
            {
                return _noResultsViewType;
            }

            return _itemViewType;
        }
        
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (this._viewModel.Total.Value == 0)
            {
                // The placeholder is inflated fresh each time, with no holder attached.
                return _context.LayoutInflater.Inflate(Resource.Layout.viewNoResults, parent, false);
            }

            // A recycled view is reused only when its Tag holds a UserPublicCommentViewHolder, so
            // a placeholder view never receives comment data.
            View view = convertView != null && convertView.Tag is UserPublicCommentViewHolder ? convertView :
                    _context.LayoutInflater.Inflate(Resource.Layout.UserPublicCommentListItem, parent, false);
            var comment = _viewModel.Comments[position];
            ResetViewUI(view, comment);
            return view;
        }

        public override Java.Lang.Object GetItem(int position) => position;

        /// <summary>
        /// Any collection change triggers a full rebind of the list.
        /// </summary>
        private void Comments_Changed(object sender, CollectionChangeEventArgs e)
        {
            this.NotifyDataSetChanged();
        }
    }
}
