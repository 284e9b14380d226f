/*
 * Adds a loading footer to a ListView. The footer view is chosen once, either passed in or
 * inflated from the loading_indicator_footer layout on first show. ShowFooterLoading then adds it
 * and HideFooterLoading removes that same instance.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Controls
{
    public class LoadingListView : ListView
    {
        /// <summary>
        /// This instance is kept between show and hide so that the view removed is the one that was
        /// added.
        /// </summary>
        View loadingFooterView;
        bool isInitialized;

        public LoadingListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public LoadingListView(Context context) : base(context)
        {
        }

        public LoadingListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public LoadingListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public LoadingListView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// A supplied view replaces the default. Calling this again replaces the stored footer, so
        /// do it while the footer is hidden.
        /// </summary>
        public void InitFooterLoadingIndicator(View loadingFooterView = null)
        {
            this.loadingFooterView = loadingFooterView ?? LayoutInflater.From(Context).Inflate(Resource.Layout.loading_indicator_footer, null, false);

            isInitialized = true;
        }

        public void ShowFooterLoading()
        {
            // Any existing footer, not only the loading one, blocks adding another, so repeated
            // calls add the footer once.
            if (FooterViewsCount > 0)
            {
                return;
            }

            if (!isInitialized)
            {
                InitFooterLoadingIndicator();
            }

            AddFooterView(loadingFooterView);
        }

        public void HideFooterLoading()
        {
            // Only the stored footer is removed; other footers stay.
            RemoveFooterView(loadingFooterView);
        }
    }
}
