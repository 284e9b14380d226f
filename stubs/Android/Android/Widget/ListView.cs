// Stand-in of Android for this project: android.widget.ListView, a vertical list with header and footer views.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
        }

        public ListView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs)
        {
        }

        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int HeaderViewsCount => headerViews.Count;

        public int FooterViewsCount => footerViews.Count;

        public Drawable Divider { get; set; }

        public int DividerHeight { get; set; }

        public bool FooterDividersEnabled { get; private set; } = true;

        public void SetFooterDividersEnabled(bool footerDividersEnabled) => FooterDividersEnabled = footerDividersEnabled;

        public void AddHeaderView(View v)
        {
            headerViews.Add(v);
            Refresh();
        }

        /// <summary>
        /// data and isSelectable are ignored here; Android uses them for the header's item data and
        /// for whether the header can be clicked.
        /// </summary>
        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable) => AddHeaderView(v);

        public bool RemoveHeaderView(View v)
        {
            var removed = headerViews.Remove(v);
            Refresh();
            return removed;
        }

        public void AddFooterView(View v)
        {
            footerViews.Add(v);
            Refresh();
        }

        /// <summary>
        /// data and isSelectable are ignored here as well.
        /// </summary>
        public void AddFooterView(View v, Java.Lang.Object data, bool isSelectable) => AddFooterView(v);

        public bool RemoveFooterView(View v)
        {
            var removed = footerViews.Remove(v);
            Refresh();
            return removed;
        }
    }
}
