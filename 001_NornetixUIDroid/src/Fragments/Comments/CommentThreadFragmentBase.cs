/*
 * Builds a comment thread screen: it inflates a layout with a swipe-refresh container around a
 * vertical list and, unless the view model is read-only, attaches a message input bound to the
 * view model's form. Once the view exists, the list gets one combined adapter that stacks a header
 * slot, the thread's comments and a footer slot, and the refresh container is bound to the same
 * thread. Subclasses fill the header and footer through SetHeader and SetFooter, which work only
 * after OnViewCreated has created those adapters, and may replace the input view by overriding
 * CreateInputView.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Recycling;
using Nornetix.UI.Droid.Helpers;
using SimpleInjector;

namespace Nornetix.UI.Droid.Fragments.Comments
{
    public class CommentThreadFragmentBase<T> : BaseViewModelFragment2<T>, INavigationItemHost where T : Nornetix.Core.Presentation.ViewModel, ICommentThreadViewModel
    {
        public NavigationItem NavigationItem { get; } = new NavigationItem();
        
        private AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout refreshLayout;
        private RecyclerView recyclerView;

        /// <summary>
        /// Both slot adapters stay null until OnViewCreated assigns them while building the
        /// combined adapter.
        /// </summary>
        private SimpleViewAdapter headerAdapter;
        private SimpleViewAdapter footerAdapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            var view = (AndroidX.ConstraintLayout.Widget.ConstraintLayout)inflater.Inflate(Resource.Layout.CommentThreadLayout, container, false);

            refreshLayout = view.FindViewById<AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout>(Resource.Id.comment_thread_swipe_refresh);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.comment_thread_rv);
            recyclerView.HasFixedSize = true;
            recyclerView.SetLayoutManager(new LinearLayoutManager(Context, RecyclerView.Vertical, false));

            // setup post new message view.
            if (!ViewModel.ReadOnly)
            {
                var messageInputView = CreateInputView(Context);
                messageInputView.AttachTo(view);
                // The behavior's subscriptions go into Subscriptions, so the input stays tied to
                // the form through that collection.
                messageInputView.BehaviorFor(ViewModel.Form).Apply(Subscriptions);
                // Reserves room at the bottom of the list equal to the input's minimum height,
                // converted from dp to pixels.
                recyclerView.SetPaddingBottom(messageInputView.MinHeight.Dp().Px);
            }

            return view;
        }

        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // With view type isolation turned off, the three adapters share one view type space,
            // so equal view type values from different adapters count as the same type.
            var concatAdapter = new AndroidX.RecyclerView.Widget.ConcatAdapter(
                new AndroidX.RecyclerView.Widget.ConcatAdapter.Config.Builder()
                .SetIsolateViewTypes(false)
                .Build(),
                new RecyclerView.Adapter[]
                {
                    headerAdapter = new SimpleViewAdapter(2131362822),
                    new CommentThreadAdapter(ViewLifecycleOwner.Lifecycle, ViewModel.Thread),
                    footerAdapter = new SimpleViewAdapter(2131362785)
                });
            recyclerView.SetAdapter(concatAdapter);
            // The binding is kept in Bindings so the refresh indicator follows the thread's state.
            Bindings.Add(refreshLayout.Bind(ViewModel.Thread));
        }

        protected virtual MessageInputWithAttachmentsView CreateInputView(Android.Content.Context context)
        {
            return new MessageInputWithAttachmentsView(context, null);
        }

        /// <summary>
        /// Calling this before OnViewCreated would hit a null header adapter.
        /// </summary>
        protected void SetHeader(View header)
        {
            headerAdapter.View = header;
        }
        
        protected void SetFooter(View footer)
        {
            footerAdapter.View = footer;
        }
    }
}
