/*
 * Builds a row of checkboxes, one for each mastery percentage held in the tree node's data, and
 * keeps each checkbox's selected state in step with the shared SelectedFilters. The label text,
 * such as "50%", is used as the key when checking whether a value is selected. The name passed to
 * CheckFilter has the trailing percent sign removed and is read back as an integer before it
 * updates the custom filter parameters. Bind and the lookup helpers find the label and the button
 * by walking fixed child positions, so they depend on the checkbox layout's nesting.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.Core.Presentation.Search.KeywordSearch;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.Helpers;
using System;
using System.Linq;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    public class MasteryFilterItemViewHolder : CheckBoxSelectedFilterItemViewHolder
    {
        public LinearLayout ContentView { get; }

        public MasteryFilterItemViewHolder(View itemView) : base(itemView) =>
            ContentView = (LinearLayout)itemView;

        public static MasteryFilterItemViewHolder Create(ViewGroup parent)
        {
            var v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_mastery_filter, parent, false);
            return new(v);
        }

        public override void Initialize(Node node, KeywordSearchViewModel viewModel, Action onFiltersStateChanged)
        {
            // Setup runs only once per holder, so calling Initialize again does not add a second
            // set of checkbox rows.
            if (!IsInit)
            {
                IsInit = true;
                base.Initialize(node, viewModel, onFiltersStateChanged);

                // The node wraps an ITreeNode whose content holds the mastery values as plain
                // integers.
                var masteries = node.GetData<ITreeNode>().NodeContent.GetData<int[]>();
                CheckBoxViews = masteries.Select(item =>
                {
                    var v = CreateCheckboxView(Resource.Layout.adapter_filter_item_checkbox);
                    var contentView = v.FindViewById<LinearLayout>(Resource.Id.adapter_filter_item_checkbox_content_layout);
                    // The label is built in code rather than taken from the layout; for a value of
                    // 50 its text becomes "50%".
                    var binding = new TextView(ContentView.Context)
                    {
                        Id = Android.Views.View.GenerateViewId(),
                        LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent),
                        Text = $"{item}%"
                    };
                    binding.SetTextColor(Color.Black);
                    // GetDimension returns pixels, so the size is applied in Px units to avoid
                    // scaling it a second time.
                    binding.SetTextSize(Android.Util.ComplexUnitType.Px, ContentView.Context.Resources.GetDimension(Resource.Dimension.filter_header_text_size));
                    binding.SetTypeface(ResourcesCompat.GetFont(ContentView.Context, Resource.Font.font_icomoon), TypefaceStyle.Normal);
                    contentView.AddView(binding);
                    return v;
                }).ToArray();

                FilterViewsHelper.AddViews(ContentView, CheckBoxViews);
            }
        }

        protected override bool FilterIsSelected(Button checkBox)
        {
            // The label is the first child of the first child of the checkbox's parent, and its
            // full text, such as "50%", is looked up in SelectedFilters.
            var user = (TextView)checkBox.Parent.AsViewGroup().Children().ElementAt(0).AsViewGroup().Children().ElementAt(0);
            return SelectedFilters.ContainsKey(user.Text);
        }

        public override void Bind()
        {
            foreach (var checkBoxView in CheckBoxViews)
            {
                // Starting from the row root, the label is three first-child levels down, and the
                // button is the second child of the root's first child.
                var user = (TextView)checkBoxView.AsViewGroup().Children().ElementAt(0).AsViewGroup().Children().ElementAt(0).AsViewGroup().Children().ElementAt(0);
                var checkBox = (Button)checkBoxView.AsViewGroup().Children().ElementAt(0).AsViewGroup().Children().ElementAt(1);
                checkBox.Selected = SelectedFilters.ContainsKey(user.Text);
            }
        }

        protected override string GetFilterName(Button checkBox)
        {
            var value = ((TextView)checkBox.Parent.AsViewGroup().Children().ElementAt(0).AsViewGroup().Children().ElementAt(0)).Text;
            // Drops the last character, so "50%" becomes "50".
            return value.Substring(0, value.Length - 1);
        }

        protected override void CheckFilter(string filterName)
        {
            // "50" becomes 50 here; a name that is not a whole number makes Convert.ToInt32 throw
            // a FormatException.
            CustomFilterParameters.ChangeMasteryFilter(Convert.ToInt32(filterName));
            OnFiltersStateChanged?.Invoke();
        }

        /// <summary>
        /// This has to match the button position that Bind uses, so that both resolve the same
        /// button for a row.
        /// </summary>
        protected override Button GetCheckBox(View checkBoxView) => 
            (Button)checkBoxView.AsViewGroup().Children().ElementAt(0).AsViewGroup().Children().ElementAt(1);
    }
}
