/*
 * Backs a row that lists subspecialty filters, with one checkbox row per name taken from the node
 * data. The first Initialize call builds those rows and adds them to the root layout. Bind marks
 * each row's button as selected when its name is in the selected-filters map. The overridden hooks
 * find a row's label and button by child position, and CheckFilter toggles the named subspecialty
 * and then notifies the owner.
 */
using System;
using System.Linq;

using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

using Nornetix.Core.Presentation.Common.TreeInterfaces;
using Nornetix.Core.Presentation.Search.KeywordSearch;
using Nornetix.CrossCutting.Data;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Search.KeywordSearch.Helpers;

using static Android.Views.View;

namespace Nornetix.UI.Droid.Features.Search.KeywordSearch.Filters.CustomFilter
{
    public class SubspecialtyFilterItemViewHolder : CheckBoxSelectedFilterItemViewHolder
    {
        public LinearLayout ContentView { get; }

        public SubspecialtyFilterItemViewHolder(
            View itemView) :
            base(itemView)
        {
            // The inflated root must be a LinearLayout, or this cast throws.
            ContentView = (LinearLayout)itemView;
        }

        public static SubspecialtyFilterItemViewHolder Create(
            ViewGroup parent)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_selected_filter_subspecialty, parent, false);
            return new SubspecialtyFilterItemViewHolder(view);
        }

        public override void Initialize(
            Node node,
            KeywordSearchViewModel viewModel,
            Action onFiltersStateChanged)
        {
            // Later calls on the same holder do nothing, so the rows keep the names from the first
            // node that was bound. Only Bind updates the checked state after that.
            if (!IsInit)
            {
                IsInit = true;
                base.Initialize(node, viewModel, onFiltersStateChanged);
                // The node content is expected to be an array of subspecialty names, and each name
                // becomes one checkbox row.
                var items = node.GetData<ITreeNode>().NodeContent.GetData<string[]>();

                CheckBoxViews = items.Select(item =>
                {
                    var view = CreateCheckboxView(Resource.Layout.item_checkbox_template);
                    var parent = view.FindViewById<LinearLayout>(Resource.Id.checkbox_parent);
                    var text = new TextView(ContentView.Context)
                    {
                        Id = GenerateViewId(),
                        LayoutParameters = new ViewGroup.LayoutParams(
                            ViewGroup.LayoutParams.WrapContent,
                            ViewGroup.LayoutParams.WrapContent),
                        Text = item,
                    };

                    text.SetTextColor(Color.Black);
                    // GetDimension returns pixels, which is why the unit is Px.
                    text.SetTextSize(ComplexUnitType.Px, ContentView.Context.Resources.GetDimension(Resource.Dimension.text_large_xx));
                    text.SetTypeface(AndroidX.Core.Content.Resources.ResourcesCompat.GetFont(ContentView.Context, Resource.Font.lato_bold), TypefaceStyle.Normal);
                    parent.AddView(text);
                    return view;
                }).ToArray();
                // ToArray runs the Select straight away, so the views exist before they are added
                // and the same instances are kept in CheckBoxViews.
                FilterViewsHelper.AddViews(ContentView, CheckBoxViews);
            }
        }

        protected override bool FilterIsSelected(
            Button checkBox)
        {
            // The lookup assumes the button's parent holds a group as its first child, and that
            // group's first child is the label. Its text is the key in the selected-filters map.
            var text = (TextView)((checkBox.Parent as ViewGroup).Children().ElementAt(0) as ViewGroup).Children().ElementAt(0);
            return SelectedFilters.ContainsKey(text.Text);
        }

        public override void Bind()
        {
            foreach (var view in CheckBoxViews)
            {
                // Each row goes root, then inner group, then label container, then label. The
                // button is the inner group's second child, matching GetCheckBox.
                var text = (TextView)((((view as ViewGroup).Children().ElementAt(0) as ViewGroup).Children().ElementAt(0) as ViewGroup).Children().ElementAt(0));
                var checkBox = (Button)((view as ViewGroup).Children().ElementAt(0) as ViewGroup).Children().ElementAt(1);
                checkBox.Selected = SelectedFilters.ContainsKey(text.Text);
            }
        }

        protected override string GetFilterName(
            Button checkBox)
        {
            return ((TextView)((checkBox.Parent as ViewGroup).Children().ElementAt(0) as ViewGroup).Children().ElementAt(0)).Text;
        }

        /// <summary>
        /// The change goes through the view model's filter parameters, and then the owner is told
        /// to refresh.
        /// </summary>
        protected override void CheckFilter(
            string filterName)
        {
            CustomFilterParameters.ChangeSubspecialtyFilter(filterName);
            OnFiltersStateChanged?.Invoke();
        }

        protected override Button GetCheckBox(
            View checkBoxView)
        {
            return (Button)((checkBoxView as ViewGroup).Children().ElementAt(0) as ViewGroup).Children().ElementAt(1);
        }
    }
}
