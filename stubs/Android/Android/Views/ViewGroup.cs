// Stand-in of Android for this project: android.view.ViewGroup, a view holding child views in
// order, each with its layout parameters.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public abstract partial class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new();

        protected ViewGroup(Context context)
            : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int ChildCount
        {
            get
            {
                EnsureChildren();
                return children.Count;
            }
        }

        public View GetChildAt(int index)
        {
            EnsureChildren();
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public int IndexOfChild(View child)
        {
            EnsureChildren();
            return children.IndexOf(child);
        }

        // Views made from an adapter are laid out when first looked at, as a layout pass would.
        internal virtual void EnsureChildren()
        {
        }

        public virtual void AddView(View child) => AddView(child, -1);

        /// <summary>
        /// A child's own parameters are used as they are; Android converts ones the group does not
        /// accept with GenerateLayoutParams.
        /// </summary>
        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());

        public virtual void AddView(View child, int width, int height)
        {
            var layoutParams = GenerateDefaultLayoutParams();
            layoutParams.Width = width;
            layoutParams.Height = height;
            AddView(child, -1, layoutParams);
        }

        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            // An index past the end appends here; Android throws IndexOutOfBoundsException for it.
            if (index < 0 || index > children.Count)
                index = children.Count;
            child.LayoutParameters = @params;
            children.Insert(index, child);
            child.Parent = this;
            OnViewAdded(child);
            if (IsAttachedToWindow)
                child.DispatchAttachedToWindow();
            RequestLayout();
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                Detach(view);
        }

        /// <summary>
        /// An index out of range removes nothing here, as GetChildAt gives null; Android throws for
        /// it.
        /// </summary>
        public virtual void RemoveViewAt(int index) => RemoveView(GetChildAt(index));

        /// <summary>
        /// Requests layout here like RemoveAllViews; Android's in-layout form removes the views
        /// without requesting a new layout.
        /// </summary>
        public void RemoveAllViewsInLayout() => RemoveAllViews();

        public virtual void RemoveAllViews()
        {
            foreach (var child in children.ToList())
                RemoveView(child);
        }

        void Detach(View view)
        {
            var attached = IsAttachedToWindow;
            view.Parent = null;
            OnViewRemoved(view);
            if (attached)
                view.DispatchDetachedFromWindow();
            RequestLayout();
        }

        // The root of a window's views (an activity's or dialog's content); its layout pass is in
        // ViewGroup.Layout.cs.
        internal bool IsWindowRoot { get; set; }

        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            foreach (var child in children.ToList())
                child.DispatchAttachedToWindow();
        }

        internal override void DispatchDetachedFromWindow()
        {
            foreach (var child in children.ToList())
                child.DispatchDetachedFromWindow();
            base.DispatchDetachedFromWindow();
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        /// <summary>
        /// Only passed up to the parent here; the flag is never kept, so OnInterceptTouchEvent
        /// still runs, while Android skips it until the gesture ends.
        /// </summary>
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) => (Parent as ViewGroup)?.RequestDisallowInterceptTouchEvent(disallowIntercept);

        // A touch goes to the group when it intercepts it, else to the child under it (last drawn
        // first), else to the group.
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Each event is hit-tested anew here, with no touch target kept from Down and no
            // Cancel sent, and child translation is ignored; Android keeps one target for the
            // gesture and sends it Cancel when the group intercepts.
            if (!OnInterceptTouchEvent(e))
            {
                for (var i = ChildCount - 1; i >= 0; i--)
                {
                    var child = GetChildAt(i);
                    if (child.Visibility != ViewStates.Visible || e.GetX() < child.Left || e.GetX() >= child.Right || e.GetY() < child.Top || e.GetY() >= child.Bottom)
                        continue;
                    e.OffsetLocation(-child.Left, -child.Top);
                    var handled = child.DispatchTouchEvent(e);
                    e.OffsetLocation(child.Left, child.Top);
                    if (handled)
                        return true;
                }
            }
            return base.DispatchTouchEvent(e);
        }

        public virtual void OnViewAdded(View child)
        {
        }

        public virtual void OnViewRemoved(View child)
        {
        }

        protected internal override View FindViewTraversal(int id)
        {
            if (base.FindViewTraversal(id) is View self)
                return self;
            EnsureChildren();
            foreach (var child in children.ToList())
                if (child.FindViewTraversal(id) is View found)
                    return found;
            return null;
        }

        protected internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            if (base.FindViewWithTagTraversal(tag) is View self)
                return self;
            EnsureChildren();
            foreach (var child in children.ToList())
                if (child.FindViewWithTagTraversal(tag) is View found)
                    return found;
            return null;
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source)
                : this(source.Width, source.Height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs)
            {
                Width = Size(c, attrs, "layout_width");
                Height = Size(c, attrs, "layout_height");
            }

            public int Width { get; set; }

            public int Height { get; set; }

            static int Size(Context context, IAttributeSet attrs, string name)
            {
                var value = attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, name);
                // A missing width or height becomes WrapContent here; Android throws for a missing
                // layout_width or layout_height.
                return value switch
                {
                    null or "wrap_content" => WrapContent,
                    "match_parent" or "fill_parent" => MatchParent,
                    _ => (int)Android.Content.Res.ResourceTable.Dimension(value, context.Resources.DisplayMetrics),
                };
            }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source)
                : base(source)
            {
                if (source is MarginLayoutParams margins)
                    SetMargins(margins.LeftMargin, margins.TopMargin, margins.RightMargin, margins.BottomMargin);
            }

            public MarginLayoutParams(Context c, IAttributeSet attrs)
                : base(c, attrs)
            {
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            public int MarginStart { get => LeftMargin; set => LeftMargin = value; }

            public int MarginEnd { get => RightMargin; set => RightMargin = value; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }
}
