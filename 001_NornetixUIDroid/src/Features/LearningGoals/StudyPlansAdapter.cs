/*
 * Shows study plans as a two-level expandable list built on TreeAdapter. The constructor turns the
 * view model's StudyPlans groups into a tree: each group becomes a header node with a display
 * title, and its plans become child nodes typed by the group's key. Node types double as
 * RecyclerView view types, which pick the section or plan view holder at creation and the binding
 * routine at bind time. For example, groups {1: [a, b], 3: [c]} produce a header "Annual Specialty
 * Plans" with two type-1 children and a header "Resident Prep Plans" with one type-3 child.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.UI.Droid.Extensions;
using OxyPlot.Xamarin.Android;
using Nornetix.UI.Droid.Framework.Recycling;
using System;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.Core.Data.LearningGoals;
using Nornetix.CrossCutting.Data;
using OxyPlot.Series;

namespace Nornetix.UI.Droid.Features.LearningGoals
{
    public class StudyPlansAdapter : TreeAdapter
    {
        /// <summary>
        /// Plan types match the keys of viewModel.StudyPlans; Type_Header is used only for the
        /// section nodes built here.
        /// </summary>
        private const int Type_AnnualPlan = 1;
        private const int Type_SurgeonPrepPlan = 2;
        private const int Type_ResidentPrepPlan = 3;
        private const int Type_Header = 4;

        private readonly Nornetix.CrossCutting.Data.Tree tree;
        private readonly LearningGoalsCurrentFocusViewModel viewModel;

        public StudyPlansAdapter(LearningGoalsCurrentFocusViewModel viewModel)
        {
            this.viewModel = viewModel;

            // Expand/collapse behaviour comes from this decoration; header nodes carry the
            // Expanded flag it reflects.
            AddDecoration(new ExpandCollapseDecoration());

            tree = new CrossCutting.Data.Tree();
            foreach (var item in viewModel.StudyPlans)
            {
                // A key outside the three known plan types leaves the header title empty.
                string? headerTitle = string.Empty;
                switch (item.Key)
                {
                    case Type_AnnualPlan:
                        headerTitle = "Annual Specialty Plans";
                        break;
                    case Type_SurgeonPrepPlan:
                        headerTitle = "MOC Prep Plans";
                        break;
                    case Type_ResidentPrepPlan:
                        headerTitle = "Resident Prep Plans";
                        break;
                }
                // Headers start expanded, so every plan is visible on first display.
                var headerNode = new Node() {
                    NodeType = Type_Header, 
                    Data = headerTitle,
                    Expanded = true,
                };
                foreach (var plan in item.Value)
                {
                    // Each child keeps the group's key as its node type, so the key also selects
                    // its view type and binding.
                    headerNode.Children.Add(new Node() {
                        NodeType = item.Key,
                        Data = plan
                    });
                }
                tree.Children.Add(headerNode);
            }
            // The tree is fully populated before it is handed to the base adapter.
            SetTree(tree);
        }

        public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder holder;
            switch(viewType)
            {
                case Type_Header:
                    holder = StudyPlansSectionViewHolder.Create(parent);
                    break;
                case Type_AnnualPlan:
                case Type_SurgeonPrepPlan:
                case Type_ResidentPrepPlan:
                    holder = StudyPlanViewHolder.Create(parent);
                    break;
                default:
                    // Only the four node types built in the constructor have holders; any other
                    // view type is rejected.
                    throw new ArgumentException($"ViewType='{viewType}' is not supported", nameof(viewType));
            }
            // A white background is supplied only when the holder's view has none of its own.
            if (holder.ItemView.Background == null)
            {
                holder.ItemView.Background = new ColorDrawable(Android.Graphics.Color.White);
            }
            return holder;
        }

        public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, CrossCutting.Data.Node node)
        {
            // Holder casts rely on OnCreateNodeViewHolder having produced the matching holder
            // class for each view type.
            switch(holder.ItemViewType)
            {
                case Type_AnnualPlan:
                case Type_SurgeonPrepPlan:
                case Type_ResidentPrepPlan:
                    var studyPlanViewHolder = (StudyPlanViewHolder)holder;
                    OnBindStudyPlanViewHolder(node, studyPlanViewHolder);
                    break;
                case Type_Header:
                    var studyPlansSectionViewHolder = (StudyPlansSectionViewHolder)holder;
                    OnBindStudyPlansSectionViewHolder(node, studyPlansSectionViewHolder);
                    break;
            }
        }

        private void OnBindStudyPlanViewHolder(Node node, StudyPlanViewHolder holder)
        {
            // Plan nodes carry a StudyPlanGroupBrief as data; the holder also receives the view
            // model for its own use.
            var plan = node.GetData<StudyPlanGroupBrief>();
            holder.SetValue(plan, this.viewModel);
        }

        private void OnBindStudyPlansSectionViewHolder(Node node, StudyPlansSectionViewHolder holder)
        {
            var title = node.GetData<string>();
            holder.Title.Text = title;
            // Expansion is applied without animation because binding also happens when rows are
            // recycled or redrawn, not only when the user toggles them.
            holder.SetExpanded(node.Expanded, animated: false);
        }
    }
} 
