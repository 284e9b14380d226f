// Stand-in of Android for this project: androidx.coordinatorlayout.widget.CoordinatorLayout; each
// child keeps its behaviour, anchor and gravity (in its LayoutParams).
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context)
        {
        }

        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// defStyleAttr is dropped here; the library passes it on so the style's defaults apply.
        /// </summary>
        public CoordinatorLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        protected CoordinatorLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Lays the child out in the coordinator's bounds (minus margins), as by default.
        public void OnLayoutChild(View child, int layoutDirection)
        {
            // Always fills the padded bounds minus margins, ignoring the child's measured size,
            // gravity, anchor and layoutDirection; the library places the child by those.
            var margins = child.LayoutParameters as MarginLayoutParams;
            child.Layout(PaddingLeft + (margins?.LeftMargin ?? 0), PaddingTop + (margins?.TopMargin ?? 0),
                Width - PaddingRight - (margins?.RightMargin ?? 0), Height - PaddingBottom - (margins?.BottomMargin ?? 0));
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams p) : base(p)
            {
            }

            /// <summary>
            /// No attributes are read here, so AnchorId stays NoId and Behavior stays null; the
            /// library also parses layout_behavior, layout_anchor and the gravities from XML.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
            }

            public int AnchorId { get; set; } = View.NoId;

            Behavior behavior;

            public Behavior Behavior
            {
                get => behavior;
                set
                {
                    behavior?.OnDetachedFromLayoutParams();
                    behavior = value;
                    behavior?.OnAttachedToLayoutParams(this);
                }
            }

            public int Gravity { get; set; }

            public int AnchorGravity { get; set; }

            public int InsetEdge { get; set; }

            public int DodgeInsetEdges { get; set; }
        }

        public abstract class Behavior : Java.Lang.Object
        {
            protected Behavior()
            {
            }

            protected Behavior(Context context, IAttributeSet attrs)
            {
            }

            public virtual void OnAttachedToLayoutParams(LayoutParams @params)
            {
            }

            public virtual void OnDetachedFromLayoutParams()
            {
            }

            public virtual bool LayoutDependsOn(CoordinatorLayout parent, Java.Lang.Object child, View dependency) => false;

            public virtual bool OnDependentViewChanged(CoordinatorLayout parent, Java.Lang.Object child, View dependency) => false;

            public virtual bool OnLayoutChild(CoordinatorLayout parent, Java.Lang.Object child, int layoutDirection) => false;

            public virtual bool OnInterceptTouchEvent(CoordinatorLayout parent, Java.Lang.Object child, MotionEvent ev) => false;

            public virtual bool OnTouchEvent(CoordinatorLayout parent, Java.Lang.Object child, MotionEvent ev) => false;

            public virtual bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View directTargetChild, View target, int axes, int type) => false;

            public virtual void OnNestedPreScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, int dx, int dy, int[] consumed, int type)
            {
            }

            public virtual void OnStopNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, int type)
            {
            }

            public virtual bool OnNestedPreFling(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, float velocityX, float velocityY) => false;
        }

        [AttributeUsage(AttributeTargets.Class)]
        public sealed class DefaultBehaviorAttribute : Attribute
        {
            public DefaultBehaviorAttribute(Type value) => Value = value;

            public Type Value { get; }
        }
    }
}
