/*
 * Builds one checkbox row per tier name in a filter section and keeps each checkbox in step with
 * the shared selection. Initialize runs once per holder, reading a string array from the node's
 * content and creating a styled TextView in code for each tier rather than inflating a label
 * layout. Because that TextView sits directly in the row's container, the paths in Bind,
 * FilterIsSelected and GetFilterName are one level shallower than in the other custom filter
 * holders. The tier string is both the displayed text and the SelectedFilters key, and CheckFilter
 * passes it straight to the tier filter before firing the callback passed to Initialize.
 */
using System;
using System.Linq;
using AndroidX.Core.Content.Resources;
using Android.Graphics;
using Android.Views;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.Helpers;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Search.KeywordSearch;
using Android.Widget;
using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    public class TierFilterItemViewHolder : CheckBoxSelectedFilterItemViewHolder
    {
        public LinearLayout ContentView { get; }

        public TierFilterItemViewHolder(View itemView) : base(itemView)
        {
            // The container layout's root must be a LinearLayout, or this cast throws
            // InvalidCastException.
            ContentView = (LinearLayout)itemView;
        }

        public static TierFilterItemViewHolder Create(ViewGroup parent)
        {
            return new TierFilterItemViewHolder(LayoutInflater.From(parent.Context)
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
                var tier = nodeViewModel.NodeContent.GetData<string[]>();

                CheckBoxViews = tier.Select(item =>
                {
                    var view = CreateCheckboxView(Resource.Layout.md_item_checkbox_custom_filter);
                    var container = view.FindViewById<LinearLayout>(Resource.Id.ll_container);

                    // The tier string is shown as-is and later read back as the filter key, so the
                    // text must not be changed after creation.
                    var textView = new TextView(ContentView.Context)
                    {
                        Id = View.GenerateViewId(),
                        LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                            ViewGroup.LayoutParams.WrapContent),
                        Text = item
                    };

                    textView.SetTextColor(Color.Black);
                    // GetDimension already returns pixels, so the Px unit applies the size without
                    // scaling it a second time.
                    textView.SetTextSize(Android.Util.ComplexUnitType.Px,
                        ContentView.Context.Resources.GetDimension(Resource.Dimension.commonTextView));
                    textView.SetTypeface(
                        ResourcesCompat.GetFont(ContentView.Context, Resource.Font.arimo_medium),
                        TypefaceStyle.Normal);

                    // The TextView becomes the container's first child, which is the index the
                    // lookup methods read.
                    container.AddView(textView);

                    return view;
                }).ToArray();

                FilterViewsHelper.AddViews(ContentView, CheckBoxViews);
            }
        }

        protected override bool FilterIsSelected(Button checkBox)
        {
            // checkBox.Parent is the row; its first child is the container, whose first child is
            // the tier TextView.
            var parent = (checkBox.Parent as ViewGroup)
                .Children().ElementAt(0) as ViewGroup;
            var text = parent.Children().ElementAt(0) as TextView;

            return SelectedFilters.ContainsKey(text.Text);
        }

        public override void Bind()
        {
            foreach (var checkboxView in CheckBoxViews)
            {
                // Each checkbox view's first child is the row, holding the container at index 0
                // and the button at index 1, the same button GetCheckBox returns.
                var row = (checkboxView as ViewGroup).Children().ElementAt(0) as ViewGroup;
                var parent = row.Children().ElementAt(0) as ViewGroup;
                var text = parent.Children().ElementAt(0) as TextView;

                var checkboxButton = row.Children().ElementAt(1) as Button;

                checkboxButton.Selected = SelectedFilters.ContainsKey(text.Text);
            }
        }

        protected override string GetFilterName(Button checkBox)
        {
            var parent = (checkBox.Parent as ViewGroup).Children().ElementAt(0) as ViewGroup;
            var text = parent.Children().ElementAt(0) as TextView;

            return text.Text;
        }

        protected override void CheckFilter(string filterName)
        {
            // No lookup is needed because the displayed tier string is itself the value the tier
            // filter takes.
            CustomFilterParameters.ChangeTierFilter(filterName);
            OnFiltersStateChanged?.Invoke();
        }

        protected override Button GetCheckBox(View checkBoxView)
        {
            return ((checkBoxView as ViewGroup).Children().ElementAt(0) as ViewGroup).Children().ElementAt(1) as Button;
        }
    }
}
