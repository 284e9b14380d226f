using Android.Content;
using Android.Views;
using Android.Views.InputMethods;

namespace Nornetix.UI.Droid.Extensions
{
    public static class KeyboardExtensions
    {
        /// <summary>
        /// Closes the soft keyboard of the window the view is in.
        /// </summary>
        public static void HideKeyboard(this View view)
        {
            var inputMethodManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            inputMethodManager?.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Opens the soft keyboard for the view.
        /// </summary>
        public static void ShowKeyboard(this View view)
        {
            var inputMethodManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            inputMethodManager?.ShowSoftInput(view, ShowFlags.Implicit);
        }
    }
}
