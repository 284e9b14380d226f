/*
 * Shows a video's description text as the single row of an expandable section. Count is fixed at
 * 1, so GetView ignores the position and always binds the same string. ReuseView forwards to
 * GetView, so the list and section paths reuse views the same way.
 */
using System;
using Nornetix.Core.Infrastructure.Localization;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Adapters.Video
{
    class VideoDescriptionSectionAdapter : BaseAdapter, IExpandableSectionAdapter
    {
        private readonly Context context;
        private string description;

        public VideoDescriptionSectionAdapter(Context context, string description)
        {
            this.context = context;
            this.description = description;
        }

        public override int Count => 1;

        public int ChildrenCount => this.Count;

        public string SectionName => Localizer.Localize("Description");

        public int IconResourceId => Resource.Drawable.ic_video_description;

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns no item object; the text is reached only through GetView.
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled view is reused as is, and only its TextItem text is replaced.
            var view = convertView ?? LayoutInflater.From(this.context).Inflate(Resource.Layout.ListItemText, null, false);
            ResetViewUI(view, this.description);
            return view;
        }

        public View ReuseView(View convertedView, int childPosition, ViewGroup parent)
        {
            return GetView(childPosition, convertedView, parent);
        }

        private void ResetViewUI(View view, string description)
        {
            // Rewritten on every bind, so a recycled view never keeps another description.
            view.FindViewById<TextView>(Resource.Id.TextItem).Text = description;
        }
    }
}
