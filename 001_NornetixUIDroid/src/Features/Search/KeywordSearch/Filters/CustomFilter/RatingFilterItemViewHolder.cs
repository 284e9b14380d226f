/*
 * Builds five checkbox rows for rating thresholds, from 5 down to 1, and keeps each checkbox in
 * step with the shared selection. Initialize runs once per holder, reading the maximum rating from
 * the node's content and drawing each row's image with FilterViewsHelper.CreateRatingBitmap. Each
 * row's threshold is stored in its view Tag, so the filter key is that number as text rather than
 * anything read from a label. CheckFilter parses the key back to an int before updating the rating
 * filter and firing the callback passed to Initialize.
 */
using System;
using System.Linq;
using Android.Views;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.Helpers;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Search.KeywordSearch;
using Android.Widget;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    public class RatingFilterItemViewHolder : CheckBoxSelectedFilterItemViewHolder
    {
        public LinearLayout ContentView { get; }

        public RatingFilterItemViewHolder(View itemView) : base(itemView)
        {
            ContentView = (LinearLayout)itemView;
        }

        public static RatingFilterItemViewHolder Create(ViewGroup parent)
        {
            return new RatingFilterItemViewHolder(LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.md_item_custom_filter_container, parent, false));
        }

        public override void Initialize(Node node, KeywordSearchViewModel viewModel, Action onFiltersStateChanged)
        {
            if (IsInit == false)
            {
                // The flag is set first, so a later Initialize on the same holder keeps the first
                // rows and skips the new node and callback.
                IsInit = true;

                base.Initialize(node, viewModel, onFiltersStateChanged);

                var nodeViewModel = node.GetData<ITreeNode>();
                var maxRating = nodeViewModel.NodeContent.GetData<int>();
                // Fixed thresholds listed highest first, which is the order the rows appear in;
                // the node supplies only the maximum.
                var ratings = new[] { 5, 4, 3, 2, 1 };

                CheckBoxViews = ratings.Select(position =>
                {
                    var view = CreateCheckboxView(Resource.Layout.md_item_checkbox_custom_filter);
                    var container = view.FindViewById<LinearLayout>(Resource.Id.ll_container);

                    var filterButtonView = LayoutInflater.From(ItemView.Context)
                        .Inflate(Resource.Layout.md_item_filter_rating_bitmap, (ViewGroup)ItemView, false);

                    // The bitmap depends on both the node's maximum and this row's threshold, e.g.
                    // threshold 3 with a maximum of 5.
                    filterButtonView.FindViewById<ImageView>(Resource.Id.iv_rating_bitmap)
                        .SetImageBitmap(FilterViewsHelper.CreateRatingBitmap(ItemView.Context.Resources, maxRating,
                            position));

                    // The Tag holds the threshold, so the row for 3 is keyed "3" in
                    // SelectedFilters and CheckFilter("3") calls ChangeRatingFilter(3).
                    view.Tag = position;

                    container.AddView(filterButtonView);

                    return view;
                }).ToArray();

                FilterViewsHelper.AddViews(ContentView, CheckBoxViews);
            }
        }

        public override void Bind()
        {
            foreach (var checkboxView in CheckBoxViews)
            {
                var checkboxButton = ((checkboxView as ViewGroup).Children().ElementAt(0) as ViewGroup)
                    .Children().ElementAt(1) as Button;
                checkboxButton.Selected = SelectedFilters.ContainsKey(checkboxView.Tag.ToString());
            }
        }

        protected override bool FilterIsSelected(Button checkBox)
        {
            // The button sits in the row, and the row in the checkbox view that carries the Tag,
            // so two Parent steps reach it.
            var parent = checkBox.Parent.Parent as View;
            var filterName = parent.Tag.ToString();

            return SelectedFilters.ContainsKey(filterName);
        }

        protected override string GetFilterName(Button checkBox)
        {
            var parent = checkBox.Parent.Parent as View;
            return parent.Tag.ToString();
        }

        protected override void CheckFilter(string filterName)
        {
            // Convert.ToInt32 expects the numeric text produced by Tag.ToString.
            CustomFilterParameters.ChangeRatingFilter(Convert.ToInt32(filterName));
            OnFiltersStateChanged?.Invoke();
        }

        protected override Button GetCheckBox(View checkBoxView)
        {
            return ((checkBoxView as ViewGroup).Children().ElementAt(0) as ViewGroup).Children().ElementAt(1) as Button;
        }
    }
}
