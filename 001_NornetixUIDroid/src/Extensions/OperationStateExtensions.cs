using Android.Graphics;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.UI.Droid.Extensions
{
    /// <summary>
    /// How the state overlay covers the content: its background colour (transparent by default).
    /// </summary>
    public class OverlayOptions
    {
        public static OverlayOptions White { get; } = new OverlayOptions { Background = Color.White };

        public Color Background { get; set; } = Color.Transparent;
    }

    public static class OperationStateExtensions
    {
        /// <summary>
        /// Covers the view group with a progress indicator while the operation runs and with its
        /// error message when it failed; otherwise the overlay is removed and the content shows.
        /// </summary>
        public static void ShowStateOf(this View view, IAsyncOperationInfo operation, OverlayOptions options = null)
        {
            if (view is not ViewGroup group || operation == null)
                return;

            // The group's own overlay, not one of a page or child screen inside it.
            var overlay = Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt).OfType<FrameLayout>().FirstOrDefault(x => x.Id == Resource.Id.state_overlay);
            if (operation.State == AsyncOperationState.Waiting)
            {
                if (overlay != null)
                    group.RemoveView(overlay);
                return;
            }

            if (overlay == null)
            {
                overlay = new FrameLayout(group.Context) { Id = Resource.Id.state_overlay };
                group.AddView(overlay, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            }

            overlay.SetBackgroundColor((options ?? new OverlayOptions()).Background);
            overlay.RemoveAllViews();
            if (operation.State == AsyncOperationState.Running)
                overlay.AddView(new ProgressBar(group.Context), new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Center));
            else
                overlay.AddView(new TextView(group.Context) { Text = operation.Exception?.Message }, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Center));
        }
    }
}
