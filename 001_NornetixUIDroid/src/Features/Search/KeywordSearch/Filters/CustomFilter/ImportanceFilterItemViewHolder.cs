/*
 * Builds one checkbox row per evidence importance type in a filter section and keeps each checkbox
 * in step with the shared selection. Initialize runs once per holder, reading an EvidenceTypeEnum
 * array from the node's content and inflating a row for each, labeled with the display name from
 * CustomFilterParameters.ImportanceNames. That display name is the key in SelectedFilters, and
 * Bind, FilterIsSelected and GetFilterName recover it by walking fixed child positions in the
 * rows. CheckFilter turns the name back into its enum value with a reverse lookup and then fires
 * the callback passed to Initialize.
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
using Nornetix.Core.Data.Evidence;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    public class ImportanceFilterItemViewHolder : CheckBoxSelectedFilterItemViewHolder
    {
        public LinearLayout ContentView { get; }

        public ImportanceFilterItemViewHolder(View itemView) : base(itemView)
        {
            // The container layout's root must be a LinearLayout, or this cast throws
            // InvalidCastException.
            ContentView = (LinearLayout)itemView;
        }

        public static ImportanceFilterItemViewHolder Create(ViewGroup parent)
        {
            return new ImportanceFilterItemViewHolder(LayoutInflater.From(parent.Context)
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
                var complexity = nodeViewModel.NodeContent.GetData<EvidenceTypeEnum[]>();

                CheckBoxViews = complexity.Select(item =>
                {
                    var view = CreateCheckboxView(Resource.Layout.md_item_checkbox_custom_filter);
                    var container = view.FindViewById<LinearLayout>(Resource.Id.ll_container);

                    // ItemView supplies layout parameters only; the importance view goes into the
                    // row's own container below.
                    var filterButtonView = LayoutInflater.From(ItemView.Context)
                        .Inflate(Resource.Layout.md_item_importance, (ViewGroup)ItemView, false);

                    filterButtonView.FindViewById<TextView>(Resource.Id.tv_importance).ApplyImportance(item);
                    // The display name, not the enum value, becomes the filter key, so it must
                    // match what CheckFilter searches for in ImportanceNames.
                    filterButtonView.FindViewById<TextView>(Resource.Id.tv_importance_name).Text =
                        CustomFilterParameters.ImportanceNames[item];

                    container.AddView(filterButtonView);

                    return view;
                }).ToArray();

                FilterViewsHelper.AddViews(ContentView, CheckBoxViews);
            }
        }

        protected override bool FilterIsSelected(Button checkBox)
        {
            // checkBox.Parent is the row; its first child holds the importance view, whose second
            // child is the name text, so the layout's child order decides which view is read.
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
                // Each checkbox view's first child is the row, whose second child is the button,
                // the same path GetCheckBox takes.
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
            // Reverse lookup by value: if two types share a name the first match wins, and with no
            // match the pair is default, so its Key is the enum's default value.
            var selectedItemKeyValue =
                CustomFilterParameters.ImportanceNames.FirstOrDefault(x => x.Value == filterName);

            CustomFilterParameters.ChangeImportanceFilter(selectedItemKeyValue.Key);

            OnFiltersStateChanged?.Invoke();
        }

        protected override Button GetCheckBox(View checkBoxView)
        {
            return ((checkBoxView as ViewGroup).Children().ElementAt(0) as ViewGroup).Children().ElementAt(1) as Button;
        }
    }
}
