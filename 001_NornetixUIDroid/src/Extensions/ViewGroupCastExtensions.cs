using Android.Views;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ViewGroupCastExtensions
    {
        /// <summary>
        /// The view as a group; throws when it is not one.
        /// </summary>
        public static ViewGroup AsViewGroup(this View view) => (ViewGroup)view;

        /// <summary>
        /// The parent as a group; throws when it is not one.
        /// </summary>
        public static ViewGroup AsViewGroup(this IViewParent parent) => (ViewGroup)parent;
    }
}
