using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls
{
    /// <summary>
    /// Shows and hides a loading panel laid out in the screen's layout.
    /// </summary>
    public class CustomLoadingIndicator
    {
        private readonly LinearLayout container;

        public CustomLoadingIndicator(LinearLayout container)
        {
            this.container = container;
        }

        public void ShowLoadingIndicator()
        {
            if (container != null)
                container.Visibility = ViewStates.Visible;
        }

        public void HideLoadingIndicator()
        {
            if (container != null)
                container.Visibility = ViewStates.Gone;
        }
    }
}
