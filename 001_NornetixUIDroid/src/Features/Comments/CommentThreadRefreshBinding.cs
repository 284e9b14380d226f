// Written from its caller (CommentThreadFragmentBase), which no file held: pull-to-refresh of a
// comment thread.
using System;
using AndroidX.SwipeRefreshLayout.Widget;
using Nornetix.Core.Presentation.Comments.Threads;

namespace Nornetix.UI.Droid.Features.Comments
{
    public static class CommentThreadRefreshBinding
    {
        /// <summary>
        /// A pull refreshes the thread, and the indicator shows while the thread refreshes;
        /// detaching the binding removes both.
        /// </summary>
        public static IBinding Bind(this SwipeRefreshLayout view, CommentThread thread)
        {
            void OnRefresh(object sender, EventArgs args) => thread.Refresh();

            view.Refresh += OnRefresh;
            var refreshing = thread.Refreshing.Subscribe(value => view.Refreshing = value);

            return new GenericBinding(() =>
            {
                view.Refresh -= OnRefresh;
                refreshing.Dispose();
            });
        }
    }
}
