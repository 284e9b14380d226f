/*
 * Adapts the dashboard's sections to the animated expandable list: each section is a group and
 * each of its items is a child row. Group and child views reuse convertView when it is given.
 * Otherwise they inflate a layout, then fill it through a typed view holder with ResetViewUI.
 * Children come in two types, chosen by whether the item has an EvaluationId, and each type has
 * its own layout and holder. Tapping a child calls the view model's Open with that child's group
 * and child positions.
 */
using System;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Adapters.PASS.Evalmaster;
using Nornetix.UI.Droid.Controls.ExpandableListView;
using Nornetix.UI.Droid.Extensions;
using Nornetix.Core.Presentation.Evalmaster.Dashboard;
using Object = Java.Lang.Object;

namespace Nornetix.UI.Droid.Features.PASS.Adapters.Evalmaster
{
    public class EvalmasterAdapter : SimpleAnimatedExpandableListAdapter
    {
        private readonly AndroidX.AppCompat.App.AppCompatActivity context;
        private readonly ResidentDashboardViewModel model;

        public EvalmasterAdapter(AndroidX.AppCompat.App.AppCompatActivity context, ResidentDashboardViewModel model)
        {
            this.context = context;
            this.model = model;
        }

        /// <summary>
        /// Counts are read from the model live, so a NotifyDataSetChanged call picks up the current
        /// Sections.
        /// </summary>
        public override int GroupCount => this.model.Sections.Count;

        public override View GetGroupView(
            int groupPosition,
            bool isExpanded,
            View convertView,
            ViewGroup parent)
        {
            Android.Views.View view = convertView ?? Android.Views.LayoutInflater
                                          .From(this.context)
                                          .Inflate(Resource.Layout.evalmasterListGroupView, parent, false);

            view.ResetViewUI<EvalmasterGroupViewHolder, DashboardSection>(this.model.Sections[groupPosition]);

            return view;
        }

        public override int GetRealChildTypeCount()
        {
            // There are two types so a recycled convertView always has the matching layout.
            // GetRealChildType and the branch in GetRealChildView must stay in step.
            return 2;
        }

        public override int GetRealChildType(int groupPosition, int childPosition)
        {
            // An item with an EvaluationId is type 1 and uses evalmasterRowView. An item with a
            // null or empty EvaluationId is type 0 and uses evalmasterNotRequestedRowView.
            return !string.IsNullOrEmpty(this.model.Sections[groupPosition].Items[childPosition].EvaluationId) ? 1 : 0;
        }

        public override int GetRealChildrenCount(int groupPosition)
        {
            return this.model.Sections[groupPosition].Items.Count;
        }

        public override View GetRealChildView(
            int groupPosition,
            int childPosition,
            bool isLastChild,
            View convertView,
            ViewGroup parent)
        {
            var el = this.model.Sections[groupPosition].Items[childPosition];

            if (string.IsNullOrEmpty(el.EvaluationId))
            {
                Android.Views.View innerView = convertView ?? Android.Views.LayoutInflater
                                                   .From(this.context)
                                                   .Inflate(Resource.Layout.evalmasterNotRequestedRowView, parent, false);

                // OnClick is set again on every bind and captures the current positions, so a
                // recycled row opens the item it now shows.
                innerView.ResetViewUI<NotRequestedEvalmasterRowViewHolder, DashboardItem>(el).OnClick = () => this.model.Open(groupPosition, childPosition);

                return innerView;
            }
            
            Android.Views.View innerView2 = convertView ?? Android.Views.LayoutInflater
                                               .From(this.context)
                                               .Inflate(Resource.Layout.evalmasterRowView, parent, false);

            innerView2.ResetViewUI<EvalmasterRowViewHolder, DashboardItem>(el).OnClick = () => this.model.Open(groupPosition, childPosition);

            return innerView2;
        }
    }
}
