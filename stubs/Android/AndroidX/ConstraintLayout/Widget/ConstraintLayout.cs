// Stand-in of Android for this project: androidx.constraintlayout.widget.ConstraintLayout; each
// child keeps the constraints placing it (in its LayoutParams).
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context)
        {
        }

        public ConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ConstraintLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public ConstraintLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs)
        {
        }

        protected ConstraintLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The child with the id, or null.
        /// </summary>
        public View GetViewById(int id)
        {
            for (var i = 0; i < ChildCount; i++)
            {
                if (GetChildAt(i).Id == id)
                    return GetChildAt(i);
            }

            return null;
        }

        /// <summary>
        /// The solver's widget of a child: its measured width, and the width it is given.
        /// </summary>
        public AndroidX.ConstraintLayout.Core.Widgets.ConstraintWidget GetViewWidget(View view) =>
            view == null ? null : new AndroidX.ConstraintLayout.Core.Widgets.ConstraintWidget(view);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            public const int Parent = 0;
            public const int Unset = -1;
            public const int MatchConstraint = 0;
            public const int Left = 1;
            public const int Right = 2;
            public const int Top = 3;
            public const int Bottom = 4;

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
                if (source is LayoutParams other)
                    CopyFrom(other);
            }

            /// <summary>
            /// Only the twelve side-to-side anchors are read. Baseline, bias, dimension ratio,
            /// chain and gone-margin attributes keep their defaults here, whereas AndroidX reads
            /// them from the layout too.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                if (attrs == null)
                    return;
                int Id(string name) => attrs.GetAttributeValue(XmlAttributeSet.AppNs, name) is string value
                    ? value == "parent" ? Parent : Android.Content.Res.ResourceTable.Resolve(value) ?? Unset
                    : Unset;
                LeftToLeft = Id("layout_constraintLeft_toLeftOf");
                LeftToRight = Id("layout_constraintLeft_toRightOf");
                RightToRight = Id("layout_constraintRight_toRightOf");
                RightToLeft = Id("layout_constraintRight_toLeftOf");
                TopToTop = Id("layout_constraintTop_toTopOf");
                TopToBottom = Id("layout_constraintTop_toBottomOf");
                BottomToBottom = Id("layout_constraintBottom_toBottomOf");
                BottomToTop = Id("layout_constraintBottom_toTopOf");
                StartToStart = Id("layout_constraintStart_toStartOf");
                StartToEnd = Id("layout_constraintStart_toEndOf");
                EndToEnd = Id("layout_constraintEnd_toEndOf");
                EndToStart = Id("layout_constraintEnd_toStartOf");
            }

            public int LeftToLeft { get; set; } = Unset;
            public int LeftToRight { get; set; } = Unset;
            public int RightToRight { get; set; } = Unset;
            public int RightToLeft { get; set; } = Unset;
            public int TopToTop { get; set; } = Unset;
            public int TopToBottom { get; set; } = Unset;
            public int BottomToBottom { get; set; } = Unset;
            public int BottomToTop { get; set; } = Unset;
            public int StartToStart { get; set; } = Unset;
            public int StartToEnd { get; set; } = Unset;
            public int EndToEnd { get; set; } = Unset;
            public int EndToStart { get; set; } = Unset;
            public int BaselineToBaseline { get; set; } = Unset;
            public float HorizontalBias { get; set; } = 0.5f;
            public float VerticalBias { get; set; } = 0.5f;
            public float HorizontalWeight { get; set; } = -1;
            public float VerticalWeight { get; set; } = -1;
            public int HorizontalChainStyle { get; set; }
            public int VerticalChainStyle { get; set; }
            public string DimensionRatio { get; set; }
            public bool ConstrainedWidth { get; set; }
            public bool ConstrainedHeight { get; set; }
            public float MatchConstraintPercentWidth { get; set; } = 1f;
            public float MatchConstraintPercentHeight { get; set; } = 1f;
            public int MatchConstraintDefaultWidth { get; set; }
            public int MatchConstraintDefaultHeight { get; set; }
            public int GoneTopMargin { get; set; }
            public int GoneBottomMargin { get; set; }
            public int GoneStartMargin { get; set; }
            public int GoneEndMargin { get; set; }

            /// <summary>
            /// Chain styles, the ConstrainedWidth and ConstrainedHeight flags and the gone margins
            /// are not copied. AndroidX's copy constructor copies all of them.
            /// </summary>
            internal void CopyFrom(LayoutParams o)
            {
                LeftToLeft = o.LeftToLeft; LeftToRight = o.LeftToRight; RightToRight = o.RightToRight; RightToLeft = o.RightToLeft;
                TopToTop = o.TopToTop; TopToBottom = o.TopToBottom; BottomToBottom = o.BottomToBottom; BottomToTop = o.BottomToTop;
                StartToStart = o.StartToStart; StartToEnd = o.StartToEnd; EndToEnd = o.EndToEnd; EndToStart = o.EndToStart;
                BaselineToBaseline = o.BaselineToBaseline; HorizontalBias = o.HorizontalBias; VerticalBias = o.VerticalBias;
                HorizontalWeight = o.HorizontalWeight; VerticalWeight = o.VerticalWeight; DimensionRatio = o.DimensionRatio;
                MatchConstraintPercentWidth = o.MatchConstraintPercentWidth; MatchConstraintPercentHeight = o.MatchConstraintPercentHeight;
                MatchConstraintDefaultWidth = o.MatchConstraintDefaultWidth; MatchConstraintDefaultHeight = o.MatchConstraintDefaultHeight;
            }
        }
    }
}
