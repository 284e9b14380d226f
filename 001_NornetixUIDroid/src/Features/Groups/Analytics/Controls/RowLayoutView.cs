using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Features.Groups.Analytics.Controls
{
    /// <summary>
    /// One row of cells: left cells from the left edge in the order given, right cells ending at
    /// the right edge in the order given (the last one outermost), and a centre cell taking the
    /// width between them. Spacing (dp) lies between neighbouring cells; Paddings (dp) inset the
    /// row and are applied when Items is set.
    /// </summary>
    public class RowLayoutView : RelativeLayout
    {
        public RowLayoutView() : this(CurrentContext.Instance)
        {
        }

        public RowLayoutView(Context context) : base(context.SelfOrCurrent())
        {
        }

        public Paddings Paddings { get; } = new();

        public int Spacing { get; set; }

        public Cells Items
        {
            set
            {
                RemoveAllViews();
                SetPadding(Paddings.Left.Dp().Px, Paddings.Top.Dp().Px, Paddings.Right.Dp().Px, Paddings.Bottom.Dp().Px);
                var spacing = Spacing.Dp();

                View? lastLeft = null;
                foreach (var cell in value.Of(Side.Left))
                {
                    var anchor = lastLeft;
                    cell.View.AddInto(this, x => anchor == null
                        ? cell.Parameters(x).AtLeftOfParent()
                        : cell.Parameters(x).LeftToRightOf(anchor, spacing));
                    lastLeft = cell.View;
                }

                View? firstRight = null;
                foreach (var cell in value.Of(Side.Right).Reverse())
                {
                    var anchor = firstRight;
                    cell.View.AddInto(this, x => anchor == null
                        ? cell.Parameters(x).AtRightOfParent()
                        : cell.Parameters(x).RightToLeftOf(anchor, spacing));
                    firstRight = cell.View;
                }

                foreach (var cell in value.Of(Side.Center))
                {
                    cell.View.AddInto(this, x =>
                    {
                        var parameters = cell.Parameters(x);
                        parameters = lastLeft == null ? parameters.AtLeftOfParent() : parameters.LeftToRightOf(lastLeft, spacing);
                        return firstRight == null ? parameters.AtRightOfParent() : parameters.RightToLeftOf(firstRight, spacing);
                    });
                }
            }
        }

        public enum Side
        {
            Left,
            Center,
            Right
        }

        /// <summary>
        /// The cells of a row with their sizes; without given sizes a cell keeps its own size and
        /// is centred vertically (the centre cell takes the width left over).
        /// </summary>
        public class Cells
        {
            private readonly List<(Side Side, View View, Func<RelativeLayoutParameters.IRelativeLayoutWidth, RelativeLayoutParameters> Parameters)> cells = new();

            public Cells Left(View view, Func<RelativeLayoutParameters.IRelativeLayoutWidth, RelativeLayoutParameters>? parameters = null)
                => Add(Side.Left, view, parameters ?? OwnSize);

            public Cells LeftCenterVertical(View view) => Left(view, OwnSize);

            public Cells Right(View view, Func<RelativeLayoutParameters.IRelativeLayoutWidth, RelativeLayoutParameters>? parameters = null)
                => Add(Side.Right, view, parameters ?? OwnSize);

            public Cells RightCenterVertical(View view) => Right(view, OwnSize);

            public Cells Center(View view, Func<RelativeLayoutParameters.IRelativeLayoutWidth, RelativeLayoutParameters>? parameters = null)
                => Add(Side.Center, view, parameters ?? (x => x.IgnoreWidth().HeightOfSelf().CenterVertical()));

            public IEnumerable<(View View, Func<RelativeLayoutParameters.IRelativeLayoutWidth, RelativeLayoutParameters> Parameters)> Of(Side side)
                => cells.Where(x => x.Side == side).Select(x => (x.View, x.Parameters));

            private Cells Add(Side side, View view, Func<RelativeLayoutParameters.IRelativeLayoutWidth, RelativeLayoutParameters> parameters)
            {
                cells.Add((side, view, parameters));
                return this;
            }

            private static RelativeLayoutParameters OwnSize(RelativeLayoutParameters.IRelativeLayoutWidth x)
                => x.WidthOfSelf().HeightOfSelf().CenterVertical();
        }
    }
}
