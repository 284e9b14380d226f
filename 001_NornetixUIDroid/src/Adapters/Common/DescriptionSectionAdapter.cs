/*
 * Shows a fixed description string as the single row of an expandable section, without deriving
 * from BaseAdapter. ReuseView inflates ListItemText only when no view is supplied and writes the
 * text into its TextItem. IconResourceId is set by the caller and stays 0 if it is never set.
 */
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.UI.Droid.Helpers;
using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Adapters.Common
{
    public class DescriptionSectionAdapter : IExpandableSectionAdapter
    {
        public DescriptionSectionAdapter(string description)
        {
            Description = description;
        }
        public string Description { get; }
        public string SectionName => Localizer.Localize("Description");
        public int IconResourceId { get; set; }

        /// <summary>
        /// Always one row, whatever the description holds.
        /// </summary>
        public int ChildrenCount => 1;

        public View ReuseView(View convertedView, int childPosition, ViewGroup parent)
        {
            View view = convertedView ?? LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ListItemText, parent, false);
            view.FindViewById<TextView>(Resource.Id.TextItem).Text = Description;
            return view;
        }
    }
}
