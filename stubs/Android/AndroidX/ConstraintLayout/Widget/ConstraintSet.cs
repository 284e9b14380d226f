// Stand-in of Android for this project: androidx.constraintlayout.widget.ConstraintSet,
// constraints by view id, read from a layout (Clone) and put on its children (ApplyTo).
using Android.Content;
using Android.Views;

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintSet : Java.Lang.Object
    {
        public const int ParentId = 0;
        public const int Unset = -1;
        public const int MatchConstraint = 0;
        public const int WrapContent = -2;
        public const int Left = 1;
        public const int Right = 2;
        public const int Top = 3;
        public const int Bottom = 4;
        public const int Baseline = 5;
        public const int Start = 6;
        public const int End = 7;
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int ChainSpread = 0;
        public const int ChainSpreadInside = 1;
        public const int ChainPacked = 2;

        readonly Dictionary<int, Constraint> constraints = new();

        sealed class Constraint
        {
            public readonly ConstraintLayout.LayoutParams Params = new(WrapContent, WrapContent);
            public bool WidthSet;
            public bool HeightSet;
        }

        Constraint Get(int viewId) => constraints.TryGetValue(viewId, out var c) ? c : constraints[viewId] = new Constraint();

        public void Clone(ConstraintLayout constraintLayout)
        {
            constraints.Clear();
            for (var i = 0; i < constraintLayout.ChildCount; i++)
            {
                var child = constraintLayout.GetChildAt(i);
                // A child without an id is not rejected. All such children share the View.NoId
                // key, so the last one wins; AndroidX throws for a child with no id.
                var c = Get(child.Id);
                if (child.LayoutParameters is ConstraintLayout.LayoutParams lp)
                    c.Params.CopyFrom(lp);
                c.Params.Width = child.LayoutParameters?.Width ?? WrapContent;
                c.Params.Height = child.LayoutParameters?.Height ?? WrapContent;
                if (child.LayoutParameters is ViewGroup.MarginLayoutParams m)
                    c.Params.SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
                c.WidthSet = c.HeightSet = true;
            }
        }

        public void Clone(Context context, int constraintLayoutId)
            => Clone((ConstraintLayout)Android.Views.LayoutInflater.From(context).Inflate(constraintLayoutId, null));

        /// <summary>
        /// Passes 0, so the side's margin is reset. AndroidX's four-argument Connect leaves the
        /// margin as it was.
        /// </summary>
        public void Connect(int startID, int startSide, int endID, int endSide) => Connect(startID, startSide, endID, endSide, 0);

        public void Connect(int startID, int startSide, int endID, int endSide, int margin)
        {
            var p = Get(startID).Params;
            // Setting one anchor of a side leaves that side's other anchor in place, and any end
            // side but the matching one sets the opposite anchor. AndroidX clears the other anchor
            // and throws for an end side that does not fit, such as Left to Top.
            switch (startSide)
            {
                case Left:
                    if (endSide == Left) p.LeftToLeft = endID; else p.LeftToRight = endID;
                    p.LeftMargin = margin;
                    break;
                case Right:
                    if (endSide == Right) p.RightToRight = endID; else p.RightToLeft = endID;
                    p.RightMargin = margin;
                    break;
                case Top:
                    if (endSide == Top) p.TopToTop = endID; else p.TopToBottom = endID;
                    p.TopMargin = margin;
                    break;
                case Bottom:
                    if (endSide == Bottom) p.BottomToBottom = endID; else p.BottomToTop = endID;
                    p.BottomMargin = margin;
                    break;
                case Start:
                    if (endSide == Start) p.StartToStart = endID; else p.StartToEnd = endID;
                    p.MarginStart = margin;
                    break;
                case End:
                    if (endSide == End) p.EndToEnd = endID; else p.EndToStart = endID;
                    p.MarginEnd = margin;
                    break;
                case Baseline:
                    p.BaselineToBaseline = endID;
                    break;
            }
        }

        public void Clear(int viewId) => constraints.Remove(viewId);

        public void SetMargin(int viewId, int anchor, int value)
        {
            var p = Get(viewId).Params;
            switch (anchor)
            {
                case Left: p.LeftMargin = value; break;
                case Right: p.RightMargin = value; break;
                case Top: p.TopMargin = value; break;
                case Bottom: p.BottomMargin = value; break;
                case Start: p.MarginStart = value; break;
                case End: p.MarginEnd = value; break;
            }
        }

        public void ConstrainWidth(int viewId, int width)
        {
            var c = Get(viewId);
            c.Params.Width = width;
            c.WidthSet = true;
        }

        public void ConstrainHeight(int viewId, int height)
        {
            var c = Get(viewId);
            c.Params.Height = height;
            c.HeightSet = true;
        }

        public void ConstrainPercentWidth(int viewId, float percent) => Get(viewId).Params.MatchConstraintPercentWidth = percent;

        public void ConstrainPercentHeight(int viewId, float percent) => Get(viewId).Params.MatchConstraintPercentHeight = percent;

        public void SetHorizontalBias(int viewId, float bias) => Get(viewId).Params.HorizontalBias = bias;

        public void SetVerticalBias(int viewId, float bias) => Get(viewId).Params.VerticalBias = bias;

        public void SetHorizontalWeight(int viewId, float weight) => Get(viewId).Params.HorizontalWeight = weight;

        public void SetVerticalWeight(int viewId, float weight) => Get(viewId).Params.VerticalWeight = weight;

        public void SetDimensionRatio(int viewId, string ratio) => Get(viewId).Params.DimensionRatio = ratio;

        public void CenterVertically(int viewId, int toView)
        {
            var p = Get(viewId).Params;
            p.TopToTop = toView;
            p.BottomToBottom = toView;
            p.VerticalBias = 0.5f;
        }

        public void CenterHorizontally(int viewId, int toView)
        {
            var p = Get(viewId).Params;
            p.LeftToLeft = toView;
            p.RightToRight = toView;
            p.HorizontalBias = 0.5f;
        }

        public void ApplyTo(ConstraintLayout constraintLayout)
        {
            for (var i = 0; i < constraintLayout.ChildCount; i++)
            {
                var child = constraintLayout.GetChildAt(i);
                if (!constraints.TryGetValue(child.Id, out var c))
                    continue;
                var lp = new ConstraintLayout.LayoutParams(
                    c.WidthSet ? c.Params.Width : child.LayoutParameters?.Width ?? WrapContent,
                    c.HeightSet ? c.Params.Height : child.LayoutParameters?.Height ?? WrapContent);
                lp.CopyFrom(c.Params);
                // Start and end margins set through Connect or SetMargin are not carried over
                // here; AndroidX applies them.
                lp.SetMargins(c.Params.LeftMargin, c.Params.TopMargin, c.Params.RightMargin, c.Params.BottomMargin);
                child.LayoutParameters = lp;
            }
        }
    }
}
