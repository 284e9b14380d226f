// Stand-in of Android for this project: the flag telling that a view draws nothing of its own
// (ViewGroups start with it set), and View.MeasureSpec under the name the bindings give it.
namespace Android.Views
{
    public partial class View
    {
        bool? willNotDraw;

        public bool WillNotDraw() => willNotDraw ?? this is ViewGroup;

        public void SetWillNotDraw(bool willNotDraw) => this.willNotDraw = willNotDraw;

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => Android.Views.MeasureSpec.MakeMeasureSpec(size, mode);

            public static MeasureSpecMode GetMode(int measureSpec) => Android.Views.MeasureSpec.GetMode(measureSpec);

            public static int GetSize(int measureSpec) => Android.Views.MeasureSpec.GetSize(measureSpec);
        }
    }

    public abstract partial class ViewGroup
    {
        /// <summary>
        /// Measures each child that is not gone, passing the parent's specs on as they are (the
        /// stand-in keeps no child margins or padding in the specs).
        /// </summary>
        protected void MeasureChildren(int widthMeasureSpec, int heightMeasureSpec)
        {
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child.Visibility != ViewStates.Gone)
                    child.Measure(widthMeasureSpec, heightMeasureSpec);
            }
        }
    }
}
