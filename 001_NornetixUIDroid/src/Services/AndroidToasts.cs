/*
 * Shows a message as a short toast on the application context, from any screen.
 */
using Android.App;
using Android.Widget;
using Nornetix.Core.Presentation;

namespace Nornetix.UI.Droid.Services
{
    public class AndroidToasts : IToasts
    {
        public void ShowToast(string message) => Toast.MakeText(Application.Context, message, ToastLength.Short).Show();
    }
}
