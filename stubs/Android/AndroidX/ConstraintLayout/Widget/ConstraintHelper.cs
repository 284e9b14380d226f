// Stand-in of Android for this project: androidx.constraintlayout.widget.ConstraintHelper; a
// view of a ConstraintLayout that keeps the ids of the views it refers to.
using Android.Content;
using Android.Views;

namespace AndroidX.ConstraintLayout.Widget
{
    public abstract class ConstraintHelper : View
    {
        protected ConstraintHelper(Context context) : base(context)
        {
        }

        protected int MCount { get; private set; }

        protected int[] MIds { get; private set; } = new int[0];

        public void SetReferencedIds(int[] ids)
        {
            MIds = ids;
            MCount = ids.Length;
        }

        public virtual void UpdatePostMeasure(ConstraintLayout container)
        {
        }
    }
}
