/*
 * Provides a RecyclerView subclass that accepts only a BaseExpandAdapter. Before attaching the
 * adapter, it wires an item animator and a child drawing order callback to the adapter's expand
 * and collapse events. IsCasePolls has to be set before SetAdapter, because it chooses the
 * animator type at that moment.
 */
using Android.Content;
using Android.Util;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.AnimationListeners;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;
using System;

namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView
{
    public class ExpandableRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
    {
        /// <summary>
        /// This sentinel is the default for customParentAnimationViewId and means that the
        /// adapter's own value is kept.
        /// </summary>
        private const int DoesNotSet = -1;

        protected ExpandableRecyclerView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        public ExpandableRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        { }

        public ExpandableRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        { }

        public ExpandableRecyclerView(Context context) : base(context)
        { }

        public bool IsCasePolls { get; set; }

        /// <summary>
        /// Because error is true, calling this overload through this type fails at compile time and
        /// forces callers onto the generic overload.
        /// </summary>
        [Obsolete("Use SetAdapter<TParentViewHolder, TChildViewHolder, TViewModel> instead of this", true)]
        public override void SetAdapter(Adapter adapter)
        {
            base.SetAdapter(adapter);
        }

        public void SetAdapter<TParentViewHolder, TChildViewHolder, TViewModel>(BaseExpandAdapter<TParentViewHolder, TChildViewHolder, TViewModel> adapter, int customParentAnimationViewId = DoesNotSet)
            where TParentViewHolder : ExpandableParentViewHolder
            where TChildViewHolder : ExpandableChildViewHolder
            where TViewModel : class
        {
            var callback = new RecyclerViewChildDrawingOrderCallback<TChildViewHolder>(this);
            var animator = IsCasePolls ?
                new CasePollsExpandRecyclerViewAnimator<TChildViewHolder>(this) :
                new ExpandRecyclerViewAnimator<TChildViewHolder>(this);

            if (customParentAnimationViewId != DoesNotSet)
            {
                adapter.CustomParentAnimationViewId = customParentAnimationViewId;
            }

            adapter.SetParentClickableViewAnimationDefaultDuration();
            adapter.ParentAndIconExpandOnClick = true;

            // The animator receives collapse and expand-animation-end events, while the drawing
            // order callback receives both expand and collapse.
            adapter.OnCollapse += animator.OnCollapse;
            adapter.OnExpand += callback.OnExpand;
            adapter.OnCollapse += callback.OnCollapse;
            adapter.ExpandAnimationEnd += animator.OnExpandAnimationEnd;

            // The animator and callback are installed before base.SetAdapter attaches the adapter.
            SetItemAnimator(animator);
            SetChildDrawingOrderCallback(callback);

            base.SetAdapter(adapter);
        }
    }
}
