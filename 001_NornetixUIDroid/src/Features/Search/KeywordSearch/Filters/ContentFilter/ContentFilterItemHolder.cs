/*
 * Displays one content name as the text of a button in a recycler list row. Create inflates the
 * row layout, the constructor finds the button in it, and Bind puts the name on that button.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.ContentFilter
{
    public class ContentFilterItemHolder : RecyclerView.ViewHolder
    {
        public Button ContentButton { get; private set; }
        public EventHandler ContentButtonClickHandler { get; set; }

        public ContentFilterItemHolder(View itemView) : base(itemView) =>
          ContentButton = itemView.FindViewById<Button>(Resource.Id.adapter_content_filter_item_button_content);

        public static ContentFilterItemHolder Create(ViewGroup parent)
        {
            // Passing false leaves the inflated row unattached, so the RecyclerView can attach it
            // itself while the parent still supplies the layout parameters.
            var v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.adapter_content_filter_item, parent, false);
            return new ContentFilterItemHolder(v);
        }

        public void Bind(string contentName)
        {
            ContentButton.Text = contentName;
        }
    }
}
