using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ViewWrapExtensions
    {
        /// <summary>
        /// Wraps the view in a relative layout that fills its parent, so overlays (ShowStateOf) can
        /// be laid over it.
        /// </summary>
        public static RelativeLayout MakeRelative(this View view)
        {
            var layout = new RelativeLayout(view.Context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
            };
            layout.AddView(view, new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            return layout;
        }

        /// <summary>
        /// Wraps the list in a pull-to-refresh layout.
        /// </summary>
        public static SwipeRefreshLayout MakeRefreshable(this RecyclerView recyclerView)
        {
            var layout = new SwipeRefreshLayout(recyclerView.Context);
            layout.AddView(recyclerView, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            return layout;
        }

        /// <summary>
        /// Takes the view out of the group holding it, if any.
        /// </summary>
        public static void RemoveFromParent(this View view)
        {
            (view.Parent as ViewGroup)?.RemoveView(view);
        }
    }
}
