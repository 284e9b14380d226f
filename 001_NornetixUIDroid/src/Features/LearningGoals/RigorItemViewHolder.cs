using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;
using Nornetix.CrossCutting.Data;

namespace Nornetix.UI.Droid.Features.LearningGoals;

/// <summary>
/// The importance and difficulty filters of one content type, one check box each; a change is
/// reported with the section name, both filter sets and the rows to refresh (the section row and
/// this one).
/// </summary>
public class RigorItemViewHolder : RecyclerView.ViewHolder
{
    private readonly RecyclerView parentRecyclerView;

    public RigorItemViewHolder(View itemView, RecyclerView parentRecyclerView)
        : base(itemView)
    {
        this.parentRecyclerView = parentRecyclerView;
        ImportanceFilters = itemView.FindViewById<LinearLayout>(Resource.Id.learning_goals_rigor_importance);
        ComplexityFilters = itemView.FindViewById<LinearLayout>(Resource.Id.learning_goals_rigor_complexity);
    }

    public LinearLayout ImportanceFilters { get; }
    public LinearLayout ComplexityFilters { get; }

    public Action<List<object>> OnFiltersStateChanged { get; set; }

    /// <summary>
    /// data holds the section name, its importance filters and its complexity filters.
    /// </summary>
    public void SetValue(Tree tree, List<object> data)
    {
        var sectionName = (string)data[0];
        var importance = (Dictionary<EvidenceTypeEnum, LearningGoalsRigorViewModel.ImportanceFilter>)data[1];
        var complexity = (Dictionary<ComplexityFilters, LearningGoalsRigorViewModel.ComplexityFilter>)data[2];

        void Changed()
        {
            var node = tree.GetDescendants().First(n => ReferenceEquals(n.Data, data));
            var rows = new List<int> { tree.GetPlainIndex(node.Parent), tree.GetPlainIndex(node) };
            OnFiltersStateChanged?.Invoke(new List<object> { sectionName, importance, complexity, rows });
        }

        Fill(ImportanceFilters, importance.Values.Select(f => (f.Name, (LearningGoalsRigorViewModel.FilterState)f)), Changed);
        Fill(ComplexityFilters, complexity.Values.Select(f => (f.ComplexityLevel.Name, (LearningGoalsRigorViewModel.FilterState)f)), Changed);
    }

    private static void Fill(LinearLayout container, IEnumerable<(string Title, LearningGoalsRigorViewModel.FilterState State)> filters, Action changed)
    {
        // Rebuilt on every bind, so a recycled row never keeps another section's boxes.
        container.RemoveAllViews();
        foreach (var (title, state) in filters)
        {
            var box = new CheckBox(container.Context) { Text = title, Checked = state.Selected };
            box.CheckedChange += (sender, args) =>
            {
                state.Selected = args.IsChecked;
                changed();
            };
            container.AddView(box);
        }
    }

    public static RigorItemViewHolder Create(ViewGroup parent, RecyclerView parentRecyclerView)
        => new RigorItemViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_rigor_filters, parent, false), parentRecyclerView);
}
