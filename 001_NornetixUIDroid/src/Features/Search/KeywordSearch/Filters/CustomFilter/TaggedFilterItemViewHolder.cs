/*
 * Shows the tagged filter as a segmented control, where segment 1 means tagged and segment 0 means
 * the other choice. Initialize finds the control and subscribes its change handler once. It has to
 * run before Bind, because TaggedSwitcher is only assigned there. Bind copies the Tagged-section
 * entry from SelectedFilters onto the control. A user's choice is written to the custom filter
 * parameters, and then the change callback runs.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using System;
using Nornetix.Core.Presentation.Common;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.Helpers;
using System.Linq;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;
using Nornetix.Core.Presentation.Search.KeywordSearch;
using Android.Graphics;
using UITheme = Nornetix.Core.Presentation.Common.UITheme;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    public class TaggedFilterItemViewHolder : FilterItemViewHolder
    {
        public SegmentedControl TaggedSwitcher { get; set; }

        public TaggedFilterItemViewHolder(View itemView) : base(itemView)
        {
        }

        public static TaggedFilterItemViewHolder Create(ViewGroup parent)
        {
            var v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_tagged_filter, parent, false);
            return new(v);
        }

        public override void Bind()
        {
            // Clearing the control first means a row with no Tagged-section entry shows nothing
            // selected, rather than whatever selection it held before.
            TaggedSwitcher.SelectedIndex = -1;
            if (SelectedFilters.ContainsValue(FilterSection.Tagged))
                foreach (var item in SelectedFilters.Where(f => f.Value == FilterSection.Tagged))
                {
                    // The key "Tagged" selects segment 1, and any other key in the section selects
                    // 0; if the section holds several entries, the last one checked wins.
                    if (item.Key == "Tagged")
                        TaggedSwitcher.SelectedIndex = 1;
                    else
                        TaggedSwitcher.SelectedIndex = 0;
                }
        }

        public override void Initialize(Node node, KeywordSearchViewModel viewModel, Action onFiltersStateChanged)
        {
            if (!IsInit)
            {
                IsInit = true;
                base.Initialize(node, viewModel, onFiltersStateChanged);

                TaggedSwitcher = ItemView.FindViewById<SegmentedControl>(Resource.Id.item_filters_layout_tagged_segmented_control_taggedSwitcher);
                TaggedSwitcher.TintColor = Color.ParseColor(UITheme.ColorSchema.StateSwitchBackground);
                // The subscription sits inside the IsInit guard, so the handler is attached only
                // once and each change is applied only once.
                TaggedSwitcher.CheckedChange += TaggedSwitcher_CheckedChange;
            }
        }

        private void TaggedSwitcher_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            // The cleared state (-1) is skipped, so only an actual segment choice changes the
            // filter.
            if (TaggedSwitcher.SelectedIndex != -1)
            {
                // Index 1 passes true and index 0 passes false.
                CustomFilterParameters.ChangeTaggedFilter(TaggedSwitcher.SelectedIndex == 1);
                OnFiltersStateChanged?.Invoke();
            }
        }
    }
}
