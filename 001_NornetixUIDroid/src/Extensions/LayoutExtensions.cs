/*
 * Builds horizontal rows inside a ConstraintLayout. Spread puts a delimiter between each pair of
 * given views and chains them all left to right, with the views sharing the width by equal weight.
 * MakeConstraintLayout wraps a single view in a new ConstraintLayout, pinned to all four parent
 * edges so it sits centred.
 */
using System.Collections.Generic;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;

namespace Nornetix.UI.Droid.Extensions
{
    public static class LayoutExtensions
    {
        public static void Spread(this ConstraintLayout container, IEnumerable<View> views, System.Func<View> createDelimiter, int delimiterWidth, int delimiterHeight)
        {      
            // The list is copied so that delimiters can be inserted without touching the caller's
            // sequence.
            var viewsList = new List<View>(views);

            if (viewsList.Count > 0)
            {
                // For views A, B, C: t=0 inserts at index 1 and t=1 inserts at index 3, which
                // gives A d B d C. Original views end up at even indices and delimiters at odd
                // ones.
                for (int i = viewsList.Count - 1, t = 0; t < i; t++)
                {
                    var viewDelimiter = createDelimiter();
                    viewsList.Insert(2 * t + 1, viewDelimiter);
                }
            }
            var constraintSet = new ConstraintSet();

            for (int i = 0; i < viewsList.Count; i++)
            {
                var view = viewsList[i];

                container.AddView(view);

                // An id of 0 stands for the parent, so the first and last items attach to the
                // container's own edges.
                var leftViewId = i == 0 ? 0 : viewsList[i - 1].Id;
                var rightViewId = i < viewsList.Count - 1 ? viewsList[i + 1].Id : 0;

                constraintSet.Connect(view.Id, ConstraintSet.Left, leftViewId, 
                    leftViewId == 0 ? ConstraintSet.Left : ConstraintSet.Right);
                constraintSet.Connect(view.Id, ConstraintSet.Right, rightViewId, 
                    rightViewId == 0 ? ConstraintSet.Right : ConstraintSet.Left);
                // Even items get a width of match-constraint and share the space through the
                // weight set below. Delimiters keep the fixed size passed in.
                constraintSet.ConstrainWidth(view.Id, i % 2 == 0 ? ConstraintSet.MatchConstraint : delimiterWidth);
                constraintSet.ConstrainHeight(view.Id, i % 2 == 0 ? ConstraintSet.MatchConstraint : delimiterHeight);
                constraintSet.CenterVertically(view.Id, 0);

                if (i % 2 == 0) constraintSet.SetHorizontalWeight(view.Id, 1);
            }

            // This is applied only after every item has been added, because constraints are keyed
            // by view Id.
            constraintSet.ApplyTo(container);
        }

        public static ConstraintLayout MakeConstraintLayout(this View view)
        {
            var container = new ConstraintLayout(view.Context);
            var layoutParams = new ConstraintLayout.LayoutParams(ConstraintLayout.LayoutParams.WrapContent,
                ConstraintLayout.LayoutParams.WrapContent)
            {
                LeftToLeft = ConstraintLayout.LayoutParams.Parent,
                TopToTop = ConstraintLayout.LayoutParams.Parent,
                RightToRight = ConstraintLayout.LayoutParams.Parent,
                BottomToBottom = ConstraintLayout.LayoutParams.Parent
            };

            container.AddView(view, layoutParams);

            return container;
        }
    }
}
