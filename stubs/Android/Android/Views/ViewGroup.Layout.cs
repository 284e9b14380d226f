// Stand-in of Android for this project: a view group's measuring and layout by default, and the
// layout pass of a window (ViewRootImpl's traversal). A view in a window that asks for layout (added
// or removed, gone or back, its layout parameters set) has its window lay its views out on the main
// looper: the root as big as the display, each child measured from its parent's size and its layout
// parameters (match_parent: the parent's size less padding and margins; wrap_content: at most that;
// a size: that size) and placed at its parent's padding and margins. Children are not put in rows or
// columns (nothing is drawn); gone ones are skipped, and an adapter's views are made when looked at.
namespace Android.Views
{
    public abstract partial class ViewGroup
    {
        bool layoutRequested;
        bool layingOut;

        internal void RequestWindowLayout()
        {
            if (!IsWindowRoot || layoutRequested)
                return;
            layoutRequested = true;
            if (!layingOut)
                Post(LayOutWindow);
        }

        // Views that ask again while the window is laid out (hearing their size) are laid out once
        // more, a few times at most.
        void LayOutWindow()
        {
            layingOut = true;
            try
            {
                for (var pass = 0; layoutRequested && IsWindowRoot && pass < 4; pass++)
                {
                    layoutRequested = false;
                    var display = Android.Content.Res.Resources.System.DisplayMetrics;
                    Measure(MeasureSpec.MakeMeasureSpec(display.WidthPixels, MeasureSpecMode.Exactly),
                        MeasureSpec.MakeMeasureSpec(display.HeightPixels, MeasureSpecMode.Exactly));
                    Layout(0, 0, MeasuredWidth, MeasuredHeight);
                }
            }
            finally
            {
                layoutRequested = false;
                layingOut = false;
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int width = 0, height = 0;
            foreach (var child in children.ToList())
            {
                if (child.Visibility == ViewStates.Gone)
                    continue;
                var margins = child.LayoutParameters as MarginLayoutParams;
                var horizontal = PaddingLeft + PaddingRight + (margins?.LeftMargin ?? 0) + (margins?.RightMargin ?? 0);
                var vertical = PaddingTop + PaddingBottom + (margins?.TopMargin ?? 0) + (margins?.BottomMargin ?? 0);
                child.Measure(ChildMeasureSpec(widthMeasureSpec, horizontal, child.LayoutParameters?.Width ?? LayoutParams.WrapContent),
                    ChildMeasureSpec(heightMeasureSpec, vertical, child.LayoutParameters?.Height ?? LayoutParams.WrapContent));
                width = Math.Max(width, child.MeasuredWidth + horizontal);
                height = Math.Max(height, child.MeasuredHeight + vertical);
            }
            SetMeasuredDimension(GetDefaultSize(Math.Max(width, SuggestedMinimumWidth), widthMeasureSpec),
                GetDefaultSize(Math.Max(height, SuggestedMinimumHeight), heightMeasureSpec));
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            foreach (var child in children.ToList())
            {
                if (child.Visibility == ViewStates.Gone)
                    continue;
                var margins = child.LayoutParameters as MarginLayoutParams;
                var x = PaddingLeft + (margins?.LeftMargin ?? 0);
                var y = PaddingTop + (margins?.TopMargin ?? 0);
                child.Layout(x, y, x + child.MeasuredWidth, y + child.MeasuredHeight);
            }
        }

        // ViewGroup.getChildMeasureSpec: the spec a child of the given size (or match_parent,
        // wrap_content) gets from its parent's spec less the space around it.
        static int ChildMeasureSpec(int spec, int padding, int childDimension)
        {
            var mode = MeasureSpec.GetMode(spec);
            if (childDimension >= 0)
                return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
            if (mode == MeasureSpecMode.Unspecified)
                return MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            var size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
            return MeasureSpec.MakeMeasureSpec(size, childDimension == LayoutParams.MatchParent && mode == MeasureSpecMode.Exactly
                ? MeasureSpecMode.Exactly : MeasureSpecMode.AtMost);
        }
    }
}
