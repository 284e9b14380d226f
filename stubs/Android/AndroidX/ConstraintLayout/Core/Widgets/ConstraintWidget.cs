// Stand-in of AndroidX for this project: androidx.constraintlayout.core.widgets.ConstraintWidget,
// the solver's record of a ConstraintLayout child. Width reads the child's measured width; setting
// it gives the child that width.
using Android.Views;

namespace AndroidX.ConstraintLayout.Core.Widgets
{
    public class ConstraintWidget : Java.Lang.Object
    {
        readonly View view;

        public ConstraintWidget(View view)
        {
            this.view = view;
        }

        public int Width
        {
            get => view.MeasuredWidth;
            set
            {
                var parameters = view.LayoutParameters;
                if (parameters != null)
                {
                    parameters.Width = value;
                    view.LayoutParameters = parameters;
                }

                view.Measure(MeasureSpec.MakeMeasureSpec(value, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(view.MeasuredHeight, MeasureSpecMode.Exactly));
            }
        }
    }
}
