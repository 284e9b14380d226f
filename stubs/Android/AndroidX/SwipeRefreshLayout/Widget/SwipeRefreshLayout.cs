// Stand-in of Android for this project: androidx.swiperefreshlayout.widget.SwipeRefreshLayout; a
// pull (PerformRefresh, as the user's swipe) shows the indicator and raises Refresh.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        IOnRefreshListener listener;

        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected SwipeRefreshLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public event EventHandler Refresh;

        public bool Refreshing { get; set; }

        public bool IsRefreshing => Refreshing;

        public void SetOnRefreshListener(IOnRefreshListener listener) => this.listener = listener;

        /// <summary>
        /// This and the three setters below do nothing here, while AndroidX's recolour the spinner
        /// or move it.
        /// </summary>
        public void SetColorSchemeResources(params int[] colorResIds)
        {
        }

        public void SetColorSchemeColors(params int[] colors)
        {
        }

        public void SetProgressBackgroundColorSchemeColor(int color)
        {
        }

        public void SetProgressViewOffset(bool scale, int start, int end)
        {
        }

        // What the user's pull does.
        public void PerformRefresh()
        {
            if (!Enabled || Refreshing)
                return;
            Refreshing = true;
            listener?.OnRefresh();
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        public interface IOnRefreshListener : IJavaObject
        {
            void OnRefresh();
        }
    }
}
