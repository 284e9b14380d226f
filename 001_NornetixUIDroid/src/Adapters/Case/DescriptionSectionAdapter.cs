/*
 * Presents a case's description fields as a flat list of label/value rows inside an expandable
 * section. The constructor copies five case fields into a dictionary once, keyed by short labels,
 * so the rows reflect the case as it was at construction. GetView takes the dictionary entry at a
 * position with ElementAt and binds it through a holder kept in the view's Tag. ReuseView forwards
 * to GetView, so both paths share the same recycling.
 */
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.Infrastructure.Localization;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;

using ExpandableListAdapter = Android.Widget.BaseExpandableListAdapter;

namespace Nornetix.UI.Droid.Adapters.Case
{
    public class DescriptionSectionAdapter : BaseAdapter, IExpandableSectionAdapter
    {
        private CaseItem @case;
        private readonly Context context;
        /// <summary>
        /// Filled once by MapCaseToRowsCollection and never changed after that.
        /// </summary>
        private readonly Dictionary<string, string> descriptionRows = new Dictionary<string, string>();

        public DescriptionSectionAdapter(Context context, CaseItem @case)
        {
            this.context = context;
            this.@case = @case;
            MapCaseToRowsCollection();
        }

        /// <summary>
        /// Always 5, because MapCaseToRowsCollection writes five distinct keys.
        /// </summary>
        public override int Count => descriptionRows.Keys.Count;

        public int ChildrenCount => this.Count;

        public string SectionName => Localizer.Localize("Case_Description");

        public int IconResourceId => Resource.Drawable.ic_action_case_description;

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns no item object; rows are read only through GetView.
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LayoutInflater vi = LayoutInflater.From(this.context);
            View view = convertView ?? vi.Inflate(Resource.Layout.CaseDescriptionListItem, null, false);
            // ElementAt walks the dictionary's enumeration to the requested position on each call.
            ResetViewUI(view, descriptionRows.ElementAt(position));
            return view;
        }

        public View ReuseView(View convertedView, int childPosition, ViewGroup parent)
        {
            return GetView(childPosition, convertedView, parent);
        }

        private void MapCaseToRowsCollection()
        {
            // Age and sex share one row. For example, Age 45 and Sex "M" give "45 / M", and a null
            // part shows as empty text.
            descriptionRows["AGE"] = $"{@case.Age} / {@case.Sex}";
            descriptionRows["CC"] = @case.ChiefComplaint;
            descriptionRows["HPI"] = @case.Hpi;
            descriptionRows["PMH"] = @case.MedicalHistory;
            descriptionRows["PE"] = @case.PhysicalExam;
        }

        private void ResetViewUI(View view, KeyValuePair<string, string> @case)
        {
            DescriptionViewHolder viewHolder = view.Tag as DescriptionViewHolder;
            if (viewHolder == null)
            {
                viewHolder = new DescriptionViewHolder(view);
                view.Tag = viewHolder;
            }
            viewHolder.UpdateData(@case);
        }
    }

    /// <summary>
    /// Caches the label and value text views of one row; it derives from Java.Lang.Object so it can
    /// be stored in View.Tag.
    /// </summary>
    class DescriptionViewHolder : Java.Lang.Object
    {
        private View view;
        private TextView valueKey;
        private TextView value;

        public DescriptionViewHolder(View view)
        {
            this.view = view;
            this.valueKey = view.FindViewById<TextView>(Resource.Id.tvLabel);
            this.value = view.FindViewById<TextView>(Resource.Id.tvDescription);
        }

        internal void UpdateData(KeyValuePair<string, string> value)
        {
            this.valueKey.Text = value.Key;
            this.value.Text = value.Value;
        }
    }
}
