using System;
using Android.Views;

namespace Nornetix.UI.Droid.Extensions
{
    public static class ShowLoaderExtensions
    {
        /// <summary>
        /// While the stream says true, a loader made by the factory covers the root; it is removed
        /// when the stream says false.
        /// </summary>
        public static IDisposable ShowLoader(this IObservable<bool> isBusy, ViewGroup root, Func<View> loader)
        {
            View current = null;
            return isBusy.Subscribe(busy =>
            {
                if (busy && current == null)
                {
                    current = loader();
                    root.AddView(current, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
                }
                else if (!busy && current != null)
                {
                    root.RemoveView(current);
                    current = null;
                }
            });
        }
    }
}
