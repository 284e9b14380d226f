/*
 * Fills the group header of an expandable, animated speciality settings list. It shows each
 * section's name next to a preview of the current home speciality selection taken from the view
 * model.
 */
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Settings;
using Nornetix.UI.Droid.Adapters.Base;

namespace Nornetix.UI.Droid.Adapters
{
    public class CustomizeHomeSpecialitiesAnimatedListAdapter : ExpandableAnimatedDetailsAdapter
    {
        private SpecialitySettingsViewModel viewModel;
        
        public CustomizeHomeSpecialitiesAnimatedListAdapter(
            IList<IExpandableSectionAdapter> source,
            SpecialitySettingsViewModel viewModel) : base(source)
        {
            this.viewModel = viewModel;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var parentInflater = LayoutInflater.From(parent.Context);
            // A recycled view is reused as is; a new row is inflated with no parent root, so it
            // takes no layout parameters from the list.
            convertView = convertView ?? parentInflater.Inflate(Resource.Layout.cell_speciality_selection, null);
            convertView.FindViewById<TextView>(Resource.Id.speciality_header_title).Text = source[groupPosition].SectionName;
            // Every group header shows the same preview, because it comes from the view model and
            // not from the section at groupPosition.
            convertView.FindViewById<TextView>(Resource.Id.speciality_header_value).Text = viewModel.HomeSpecialitySelection.Preview;
            return convertView;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Returning true lets taps on any child row reach the list's child-click handling.
            return true;
        }
    }
}
