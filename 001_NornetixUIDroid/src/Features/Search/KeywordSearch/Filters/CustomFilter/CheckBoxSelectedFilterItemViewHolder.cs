using Android.Views;
using Android.Widget;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    /// <summary>
    /// Filter row made of check boxes, one per filter value: tapping a box toggles its filter and
    /// shows the box selected while the filter is selected.
    /// </summary>
    public abstract class CheckBoxSelectedFilterItemViewHolder : FilterItemViewHolder
    {
        protected View[] CheckBoxViews { get; set; }

        protected CheckBoxSelectedFilterItemViewHolder(View itemView) : base(itemView)
        {
        }

        /// <summary>
        /// Inflates one check box view (unattached; the subclass adds it) and wires its box.
        /// </summary>
        protected View CreateCheckboxView(int layoutResId)
        {
            var view = LayoutInflater.From(ItemView.Context).Inflate(layoutResId, null, false);
            var checkBox = GetCheckBox(view);

            checkBox.Click += (sender, args) =>
            {
                CheckFilter(GetFilterName(checkBox));
                checkBox.Selected = FilterIsSelected(checkBox);
            };

            return view;
        }

        protected abstract bool FilterIsSelected(Button checkBox);

        protected abstract string GetFilterName(Button checkBox);

        protected abstract void CheckFilter(string filterName);

        protected abstract Button GetCheckBox(View checkBoxView);
    }
}
