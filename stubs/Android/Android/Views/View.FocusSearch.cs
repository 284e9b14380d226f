// Stand-in of Android for this project: android.view.View's focus search. With no layout pass the
// geometry is unknown, so the next focusable view is the one after this one in the window's view
// tree (Down, Right, Forward) or the one before it (Up, Left, Backward).
namespace Android.Views
{
    public partial class View
    {
        public View FocusSearch(FocusSearchDirection direction)
        {
            var all = new List<View>();
            Collect(RootView, all);
            var index = all.IndexOf(this);
            var backwards = direction is FocusSearchDirection.Up or FocusSearchDirection.Left or FocusSearchDirection.Backward;
            for (var i = index + (backwards ? -1 : 1); i >= 0 && i < all.Count; i += backwards ? -1 : 1)
            {
                if (all[i] != this && (all[i].Focusable || all[i].FocusableInTouchMode) && all[i].Enabled && all[i].Visibility == ViewStates.Visible)
                    return all[i];
            }

            return null;
        }

        static void Collect(View view, List<View> all)
        {
            all.Add(view);
            if (view is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                    Collect(group.GetChildAt(i), all);
            }
        }
    }
}
