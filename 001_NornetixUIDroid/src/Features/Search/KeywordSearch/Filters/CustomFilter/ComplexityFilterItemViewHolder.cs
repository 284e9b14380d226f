/*
 * Builds one checkbox row per complexity level in a filter section and keeps each checkbox in step
 * with the shared selection. Initialize runs once per holder, reading a Level array from the
 * node's content and inflating a labeled, styled row for every level into ContentView. Bind,
 * FilterIsSelected and GetFilterName find a level's name by walking fixed child positions in those
 * rows, and that name is the key looked up in SelectedFilters. CheckFilter maps a name back to its
 * Level and reports the change through the callback passed to Initialize.
 */
using System;
using System.Linq;
using Android.Views;
using Nornetix.UI.Droid.Features.Articles;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.Helpers;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Search.KeywordSearch;
using Android.Widget;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.Core.Data.Common;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    public class ComplexityFilterItemViewHolder : CheckBoxSelectedFilterItemViewHolder
    {
        public LinearLayout ContentView { get; }

        public ComplexityFilterItemViewHolder(View itemView) : base(itemView)
        {
            // The container layout's root must be a LinearLayout, or this cast throws
            // InvalidCastException.
            ContentView = (LinearLayout)itemView;
        }

        public static ComplexityFilterItemViewHolder Create(ViewGroup parent)
        {
            // Passing parent with attachToRoot false gives the view its layout parameters and
            // leaves attaching it to the caller.
            return new ComplexityFilterItemViewHolder(LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.md_item_custom_filter_container, parent, false));
        }

        public override void Initialize(Node node, KeywordSearchViewModel viewModel, Action onFiltersStateChanged)
        {
            if (IsInit == false)
            {
                // The flag is set before anything else, so a later Initialize on the same holder
                // keeps the first rows and skips the new node and callback.
                IsInit = true;

                base.Initialize(node, viewModel, onFiltersStateChanged);

                var nodeViewModel = node.GetData<ITreeNode>();
                var complexity = nodeViewModel.NodeContent.GetData<Level[]>();

                CheckBoxViews = complexity.Select(item =>
                {
                    var view = CreateCheckboxView(Resource.Layout.md_item_checkbox_custom_filter);
                    var container = view.FindViewById<LinearLayout>(Resource.Id.ll_container);

                    // ItemView supplies layout parameters only; the level view goes into the row's
                    // own container below.
                    var filterButtonView = LayoutInflater.From(ItemView.Context)
                        .Inflate(Resource.Layout.md_item_filter_button, (ViewGroup)ItemView, false);

                    filterButtonView.FindViewById<TextView>(Resource.Id.button_text).ApplyComplexity(item);
                    // The Name shown here is also the SelectedFilters key and the value
                    // CheckFilter matches on.
                    filterButtonView.FindViewById<TextView>(Resource.Id.button_text_value).Text = item.Name;

                    container.AddView(filterButtonView);

                    return view;
                }).ToArray();

                FilterViewsHelper.AddViews(ContentView, CheckBoxViews);
            }
        }

        protected override bool FilterIsSelected(Button checkBox)
        {
            // checkBox.Parent is the row; its first child holds the level view, whose second child
            // is the name text, so reordering either layout changes which view is read.
            var parent = (checkBox.Parent as ViewGroup)
                .Children().ElementAt(0) as ViewGroup;
            var content = parent.Children().ElementAt(0) as ViewGroup;
            var text = content.Children().ElementAt(1) as TextView;

            return SelectedFilters.ContainsKey(text.Text);
        }

        public override void Bind()
        {
            foreach (var checkboxView in CheckBoxViews)
            {
                var row = (checkboxView as ViewGroup).Children().ElementAt(0) as ViewGroup;
                var parent = row.Children().ElementAt(0) as ViewGroup;
                var content = parent.Children().ElementAt(0) as ViewGroup;
                var text = content.Children().ElementAt(1) as TextView;

                var checkboxButton = row.Children().ElementAt(1) as Button;
                checkboxButton.Selected = SelectedFilters.ContainsKey(text.Text);
            }
        }

        protected override string GetFilterName(Button checkBox)
        {
            var parent = (checkBox.Parent as ViewGroup).Children().ElementAt(0) as ViewGroup;
            var content = parent.Children().ElementAt(0) as ViewGroup;
            var text = content.Children().ElementAt(1) as TextView;

            return text.Text;
        }

        protected override void CheckFilter(string filterName)
        {
            // If no level has this name, FirstOrDefault yields null and ChangeComplexityFilter
            // receives that null.
            var selectedItem =
                CustomFilterParameters.ComplexityLevels.FirstOrDefault(x => x.Name == filterName);

            CustomFilterParameters.ChangeComplexityFilter(selectedItem);

            OnFiltersStateChanged?.Invoke();
        }

        protected override Button GetCheckBox(View checkBoxView)
        {
            return ((checkBoxView as ViewGroup).Children().ElementAt(0) as ViewGroup).Children().ElementAt(1) as Button;
        }
    }
}
