/*
 * Adds expand and collapse behaviour to ExpandableRecyclerAdapter and reports it as ExpandInfo
 * events. The adapter registers itself as its own expand/collapse listener. It turns expand,
 * collapse and animation callbacks into events, and keeps the bottom divider lines of parent and
 * child rows in step with the expansion state. RecyclerView is set only in
 * OnAttachedToRecyclerView, so IsAnimationRunning and ExpandParent need the adapter to be attached
 * first. Subclasses supply the concrete view holders and can use ViewModel and LayoutInflater when
 * building them.
 */
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.AnimationListeners;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ClickListeners;
using Nornetix.UI.Droid.Controls.ExpandableRecyclerView.ViewHolders;
using System;
using XamDroid.ExpandableRecyclerView;
using System.Linq;
using System.Collections.Generic;

namespace Nornetix.UI.Droid.Controls.ExpandableRecyclerView
{
    public abstract class BaseExpandAdapter<TParentViewHolder, TChildViewHolder, TViewModel> :
        ExpandableRecyclerAdapter<TParentViewHolder, TChildViewHolder>, IExpandCollapseListener, IChildItemClickListener, IExpandAnimationListener
        where TParentViewHolder : ExpandableParentViewHolder
        where TChildViewHolder : ExpandableChildViewHolder
    {
        protected readonly TViewModel ViewModel;
        protected readonly LayoutInflater LayoutInflater;
        protected AndroidX.RecyclerView.Widget.RecyclerView RecyclerView;

        public event EventHandler<ExpandInfo> OnExpand;
        public event EventHandler<ExpandInfo> OnCollapse;
        public event EventHandler<ExpandInfo> ExpandAnimationStart;
        public event EventHandler<ExpandInfo> ExpandAnimationEnd;

        protected BaseExpandAdapter(Context context, List<IParentObject> parentItemList, TViewModel viewModel) : base(context, parentItemList)
        {
            ViewModel = viewModel;

            LayoutInflater = LayoutInflater.FromContext(context);
            // Registers the adapter as its own IExpandCollapseListener, so that
            // OnRecyclerViewItemExpanded and OnRecyclerViewItemCollapsed can raise OnExpand and
            // OnCollapse.
            AddExpandCollapseListener(this);
        }

        protected BaseExpandAdapter(Context context, List<IParentObject> parentItemList, int customParentAnimationViewId, TViewModel viewModel) : 
            base(context, parentItemList, customParentAnimationViewId)
        {
            ViewModel = viewModel;
            LayoutInflater = LayoutInflater.FromContext(context);
            AddExpandCollapseListener(this);
        }

        protected BaseExpandAdapter(Context context, List<IParentObject> parentItemList, int customParentAnimationViewId, long animationDuration, TViewModel viewModel) : 
            base(context, parentItemList, customParentAnimationViewId, animationDuration)
        {
            ViewModel = viewModel;
            LayoutInflater = LayoutInflater.FromContext(context);
            AddExpandCollapseListener(this);
        }

        public virtual void OnRecyclerViewItemExpanded(int position)
        {
            var info = GetExpandInfo(position);
            OnExpand?.Invoke(this, info);
        }

        public virtual void OnRecyclerViewItemCollapsed(int position)
        {
            var info = GetExpandInfo(position);
            OnCollapse?.Invoke(this, info);
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to react to child clicks.
        /// </summary>
        public virtual void OnChildItemClickListener(int position)
        {
        }

        /// <summary>
        /// Reads the attached RecyclerView, so it throws if it is queried before
        /// OnAttachedToRecyclerView has run.
        /// </summary>
        public override bool IsAnimationRunning => RecyclerView.IsAnimating;

        protected virtual bool IsLastItemInParentList(object obj)
        {
            // Single throws unless exactly one parent's child list contains obj, so a child shared
            // by two parents or held by none fails here.
            return ParentItemList.Single(p => p.ChildObjectList.Contains(obj)).ChildObjectList.Last() == obj;
        }

        protected virtual int GetIndexInParentList(object obj)
        {
            // Returns the index of obj within its own parent's child list, taking the first match
            // while scanning parents in order. For example, the second child of any parent gives
            // 1.
            var parentObjects = ParentItemList;

            foreach (var parentObject in parentObjects)
            {
                for (var i = 0; i < parentObject.ChildObjectList.Count; i++)
                {
                    if (obj == parentObject.ChildObjectList.ElementAt(i))
                    {
                        return i;
                    }
                }
            }

            throw new ArgumentException("This element does not have parent");
        }

        protected virtual ExpandInfo GetExpandInfo(int position)
        {
            var obj = ParentItemList[position];
            // position indexes ParentItemList, while the second value is the parent's flat index
            // in _itemList. For example, if _itemList holds A, a1, a2, B, then parent position 1
            // (B) gives a child count and index 3.
            return new ExpandInfo(obj.ChildObjectList.Count, _itemList.IndexOf(obj));
        }

        public override void OnBindParentViewHolder(TParentViewHolder parentViewHolder, int position, object parentObject)
        {
            // The line is shown only when this is not the last parent and the row is collapsed or
            // has no children. An expanded parent with children hides it, because its children
            // follow directly below.
            if (ShowParentBottomLine(position) && (!parentViewHolder.Expanded || !((IParentObject)parentObject).ChildObjectList.Any()))
            {
                parentViewHolder.ShowBottomLine();
            }
            else
            {
                parentViewHolder.HideBottomLine();
            }
        }

        public override void OnBindChildViewHolder(TChildViewHolder childViewHolder, int position, object childObject)
        {
            // The last child of a group hides its line, so the group's edge is drawn only once.
            if (IsLastItemInParentList(childObject))
            {
                childViewHolder.HideBottomLine();
            }
            else
            {
                childViewHolder.ShowBottomLine();
            }
        }

        protected override void ExpandParent(IParentObject parentObject, int position)
        {
            // Parents without children skip the line change and go straight to the base toggle.
            if (parentObject.ChildObjectList.Any())
            {
                // This is null when the row is not laid out, which is why the else branch uses a
                // null-conditional call.
                var holder = (TParentViewHolder)RecyclerView.FindViewHolderForAdapterPosition(position);

                // A collapsed holder is about to expand... its line is hidden here;
                // otherwise it is about to collapse and the line is shown.
                if (holder is { Expanded: false })
                {
                    holder.HideBottomLine();
                }
                else if (ShowParentBottomLine(position))
                {
                    holder?.ShowBottomLine();
                }
            }

            // The line is updated before the base toggle runs.
            base.ExpandParent(parentObject, position);
        }

        public virtual void OnAnimationStart(int adapterPosition)
        {
            // The adapterPosition must point at a parent row, or the cast to IParentObject throws.
            var info = new ExpandInfo(((IParentObject)_itemList[adapterPosition]).ChildObjectList.Count, adapterPosition);
            ExpandAnimationStart?.Invoke(this, info);
        }

        public virtual void OnAnimationEnd(int adapterPosition)
        {
            var info = new ExpandInfo(((IParentObject)_itemList[adapterPosition]).ChildObjectList.Count, adapterPosition);
            ExpandAnimationEnd?.Invoke(this, info);
        }

        protected virtual bool ShowParentBottomLine(int adapterPosition)
        {
            var view = _itemList[adapterPosition];
            // Only the last parent, compared by reference, returns false.
            return ParentItemList.Last() != view;
        }

        public override void OnAttachedToRecyclerView(AndroidX.RecyclerView.Widget.RecyclerView recyclerView)
        {
            base.OnAttachedToRecyclerView(recyclerView);
            RecyclerView = recyclerView;
        }
    }
}
