/*
 * Builds ConstraintLayout constraints for one child view by editing a ConstraintSet copied from a
 * parent layout, then writing that copy back. The constructor snapshots the parent's constraints.
 * Each chained method edits only that snapshot and returns the same instance. Nothing changes on
 * screen until ApplyTo is called.
 */
using System;
using AndroidX.ConstraintLayout.Widget;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters
{
    public class ConstraintLayoutParameters
    {
        /// <summary>
        /// Id of the view that every constraint and margin in this builder targets; ApplyTo only
        /// affects a child of the layout with this id.
        /// </summary>
        private readonly int viewId;
        /// <summary>
        /// Working copy of the layout's constraints, shared and mutated by every builder method.
        /// </summary>
        private readonly ConstraintSet set;

        public ConstraintLayoutParameters(int viewId, ConstraintLayout parent)
        {
            this.viewId = viewId;
            set = new ConstraintSet();
            // Clone copies the constraints of all children at this moment, so existing rules for
            // this view and its siblings are kept unless a later call overwrites the same anchor
            // or dimension.
            set.Clone(parent);
        }

        /// <summary>
        /// Pushes the whole set, including the cloned sibling constraints, so a layout changed
        /// after construction may have those changes overwritten.
        /// </summary>
        public void ApplyTo(ConstraintLayout parent)
        {
            set.ApplyTo(parent);
        }

        public void Validate() { }

        public ConstraintLayoutParameters HeightOfSelf()
        {
            // WrapContent makes the view's height follow its content instead of a fixed pixel
            // size.
            set.ConstrainHeight(viewId, ConstraintSet.WrapContent);
            return this;
        }

        /// <summary>
        /// Only pins top and bottom to the parent and leaves the height as cloned; the view
        /// stretches to full height only if its height is match-constraint, otherwise it is centred
        /// like CenterVertical.
        /// </summary>
        public ConstraintLayoutParameters HeightOfParent()
        {
            TopToTopOfParent();
            BottomToBottomOfParent();
            return this;
        }

        public ConstraintLayoutParameters Height(DevicePoint dp)
        {
            // Px supplies the size in pixels, which is what ConstraintSet expects.
            set.ConstrainHeight(viewId, dp.Px);
            return this;
        }

        public ConstraintLayoutParameters Width(DevicePoint dp)
        {
            set.ConstrainWidth(viewId, dp.Px);
            return this;
        }

        public ConstraintLayoutParameters Width(Percent percent)
        {
            // The fraction is of the parent's width, for example 0.5 gives half; it takes effect
            // only when the view's width is match-constraint.
            set.ConstrainPercentWidth(viewId, percent.Fraction);
            return this;
        }

        public ConstraintLayoutParameters WidthOfParent()
        {
            LeftToLeftOfParent();
            RightToRightOfParent();
            return this;
        }

        public ConstraintLayoutParameters WidthOfSelf()
        {
            set.ConstrainWidth(viewId, ConstraintSet.WrapContent);
            return this;
        }

        public ConstraintLayoutParameters CenterVertical()
        {
            // With both vertical edges pinned, the view sits between them at the current vertical
            // bias, which is centred unless VerticalBias changes it.
            TopToTopOfParent().BottomToBottomOfParent();
            return this;
        }

        public ConstraintLayoutParameters CenterHorizontal()
        {
            LeftToLeftOfParent().RightToRightOfParent();
            return this;
        }

        public ConstraintLayoutParameters TopToTopOfParent()
        {
            set.Connect(viewId, ConstraintSet.Top, ConstraintSet.ParentId, ConstraintSet.Top);
            return this;
        }

        public ConstraintLayoutParameters LeftToLeftOfParent()
        {
            set.Connect(viewId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Left);
            return this;
        }

        public ConstraintLayoutParameters RightToRightOfParent()
        {
            set.Connect(viewId, ConstraintSet.Right, ConstraintSet.ParentId, ConstraintSet.Right);
            return this;
        }

        public ConstraintLayoutParameters BottomToBottomOfParent(DevicePoint? bottomMargin = null)
        {
            // Connecting an anchor that already has a connection replaces the old target.
            set.Connect(viewId, ConstraintSet.Bottom, ConstraintSet.ParentId, ConstraintSet.Bottom);
            // Without a margin the bottom margin already in the set is kept, not reset.
            if (bottomMargin.HasValue)
                MarginBottom(bottomMargin.Value);
            return this;
        }

        public ConstraintLayoutParameters HorizontalBias(float bias)
        {
            // The bias runs from 0 to 1 between the left and right anchors; for example 0.25
            // places the view a quarter of the free space from the left.
            set.SetHorizontalBias(viewId, bias);
            return this;
        }

        public ConstraintLayoutParameters VerticalBias(float bias)
        {
            set.SetVerticalBias(viewId, bias);
            return this;
        }

        public ConstraintLayoutParameters LeftToLeftOf(Android.Views.View view)
        {
            // view.Id must be a real id of a view in the same layout, or the connection points at
            // nothing.
            set.Connect(viewId, ConstraintSet.Left, view.Id, ConstraintSet.Left);
            return this;
        }

        public ConstraintLayoutParameters RightToRightOf(Android.Views.View view)
        {
            set.Connect(viewId, ConstraintSet.Right, view.Id, ConstraintSet.Right);
            return this;
        }

        public ConstraintLayoutParameters RightToLeftOf(Android.Views.View view, DevicePoint? rightMargin = null)
        {
            set.Connect(viewId, ConstraintSet.Right, view.Id, ConstraintSet.Left);
            // The margin is set on the right edge, so it becomes the gap between this view and the
            // left edge of the other view.
            if (rightMargin.HasValue)
                MarginRight(rightMargin.Value);
            return this;
        }

        public ConstraintLayoutParameters TopToTopOf(Android.Views.View view)
        {
            set.Connect(viewId, ConstraintSet.Top, view.Id, ConstraintSet.Top);
            return this;
        }

        public ConstraintLayoutParameters BottomToBottomOf(Android.Views.View view)
        {
            set.Connect(viewId, ConstraintSet.Bottom, view.Id, ConstraintSet.Bottom);
            return this;
        }

        public ConstraintLayoutParameters TopToBottomOf(Android.Views.View view)
        {
            set.Connect(viewId, ConstraintSet.Top, view.Id, ConstraintSet.Bottom);
            return this;
        }

        public ConstraintLayoutParameters BottomToTopOf(Android.Views.View view, DevicePoint? bottomMargin = null)
        {
            set.Connect(viewId, ConstraintSet.Bottom, view.Id, ConstraintSet.Top);
            // The margin is the gap between this view's bottom and the other view's top.
            if (bottomMargin.HasValue)
                MarginBottom(bottomMargin.Value);
            return this;
        }

        public ConstraintLayoutParameters LeftToRightOf(Android.Views.View view, DevicePoint? leftMargin = null)
        {
            set.Connect(viewId, ConstraintSet.Left, view.Id, ConstraintSet.Right);
            if (leftMargin.HasValue)
                MarginLeft(leftMargin.Value);
            return this;
        }

        #region Layout Parameters

        public ConstraintLayoutParameters MarginTop(DevicePoint margin)
        {
            // A margin only has effect on a side that has a connection.
            set.SetMargin(viewId, ConstraintSet.Top, margin.Px);
            return this;
        }

        public ConstraintLayoutParameters MarginBottom(DevicePoint margin)
        {
            set.SetMargin(viewId, ConstraintSet.Bottom, margin.Px);
            return this;
        }

        public ConstraintLayoutParameters MarginLeft(DevicePoint margin)
        {
            set.SetMargin(viewId, ConstraintSet.Left, margin.Px);
            return this;
        }

        public ConstraintLayoutParameters MarginRight(DevicePoint margin)
        {
            set.SetMargin(viewId, ConstraintSet.Right, margin.Px);
            return this;
        }

        /// <summary>
        /// Uses absolute left and right, not start and end, so the sides do not swap for
        /// right-to-left layouts.
        /// </summary>
        public ConstraintLayoutParameters MarginHorizontal(DevicePoint margin)
        {
            MarginLeft(margin);
            MarginRight(margin);
            return this;
        }

        public ConstraintLayoutParameters MarginVertical(DevicePoint margin)
        {
            MarginTop(margin);
            MarginBottom(margin);
            return this;
        }

        #endregion

        /// <summary>
        /// The actions receive no arguments, so they must capture this builder to add constraints.
        /// then is called without a null check, and the builder is returned either way so the chain
        /// can continue.
        /// </summary>
        public ConstraintLayoutParameters If(bool condition, Action then, Action otherwise = null!)
        {
            if (condition)
                then();
            else if (otherwise != null)
                otherwise();
            return this;
        }
    }
}
