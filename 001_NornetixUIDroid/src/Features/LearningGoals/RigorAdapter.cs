/*
 * Maps the rigor view model's node tree onto typed row holders: a header, sections, filter items,
 * totals, total days and a footer. Each node's type picks a holder, and the node's data is cast to
 * the shape that holder expects. When a filter item reports a change, the adapter writes that
 * section's selected importance and complexity keys into LearningScope. It also keeps the item's
 * list of rows to refresh and runs UpdateLearningScope. The owning fragment reads HasRowsToReload
 * and RowsToReload after the tree is rebuilt, then calls ClearRowsToReload.
 */
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.Core.Presentation.Search.KeywordSearch.Enums;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.LearningGoals;

public class RigorAdapter : TreeAdapter
{
    private RecyclerView parentRecyclerView;

    /// <summary>
    /// True while rows reported by the last filter change have not yet been cleared.
    /// </summary>
    public bool HasRowsToReload => rowsToReload.Count() > 0;

    public int[] RowsToReload => rowsToReload.ToArray();

    private List<int> rowsToReload = [];

    private readonly LearningGoalsRigorViewModel viewModel;

    public RigorAdapter(LearningGoalsRigorViewModel viewModel)
    {
        this.viewModel = viewModel;
        AddDecoration(new ExpandCollapseDecoration());
    }

    public void SetTree()
    {
        SetTree(viewModel.Tree);
    }

    /// <summary>
    /// Each view type matches a node type used in OnBindNodeViewHolder; any other value throws
    /// NotSupportedException.
    /// </summary>
    public override RecyclerView.ViewHolder OnCreateNodeViewHolder(ViewGroup parent, int viewType)
    {
        return viewType switch
        {
            2 => RigorHeaderViewHolder.Create(parent),
            3 => RigorSectionViewHolder.Create(parent),
            1 => RigorItemViewHolder.Create(parent, parentRecyclerView),
            4 => RigorTotalViewHolder.Create(parent),
            5 => RigorTotalDaysViewHolder.Create(parent),
            -1 => FooterViewHolder.Create(parent, 0x80),
            _ => throw new System.NotSupportedException(),
        };
    }

    /// <summary>
    /// Header and footer nodes need no binding and fall through the switch untouched.
    /// </summary>
    public override void OnBindNodeViewHolder(RecyclerView.ViewHolder holder, Node node)
    {
        var nodeType = node.NodeType;
        switch (nodeType)
        {
            case 3:
                var contents = node.GetData<Dictionary<string, LearningGoalsRigorViewModel.ContentInfo>>();
                var sectionHolder = (RigorSectionViewHolder)holder;
                sectionHolder.SetValue(contents, viewModel);
                // The false argument is passed through to the section holder together with the
                // node's expanded state.
                sectionHolder.SetExpanded(node.Expanded, false);
                break;
            case 1:
                var data = node.GetData<List<object>>();
                var rigorItemViewHolder = (RigorItemViewHolder)holder;
                rigorItemViewHolder.SetValue(Tree, data);
                // A changed filter state from this row is sent on to OnFiltersStateChanged.
                rigorItemViewHolder.OnFiltersStateChanged = Weak.Action1(this, (RigorAdapter me) => new System.Action<List<object>>(OnFiltersStateChanged));
                break;
            case 4:
                var totalData = node.GetData<List<double>>();
                var rigorTotalViewHolder = (RigorTotalViewHolder)holder;
                rigorTotalViewHolder.SetValue(totalData);
                break;
            case 5:
                var totalDays = node.GetData<int>();
                var rigorTotalDaysViewHolder = (RigorTotalDaysViewHolder)holder;
                rigorTotalDaysViewHolder.SetValue(totalDays);
                break;
        }
    }

    /// <summary>
    /// The data list holds the section name, the importance filter map and the complexity filter
    /// map first, with the list of rows to refresh last.
    /// </summary>
    private void OnFiltersStateChanged(List<object> data)
    {
        var sectionName = (string)data[0];
        var importanceFilters = (Dictionary<EvidenceTypeEnum, LearningGoalsRigorViewModel.ImportanceFilter>)data[1];
        var importanceFilterChanged = importanceFilters.Where(i => i.Value.Selected).Select(v => (int)v.Key).ToList();
        var complexityFilters = (Dictionary<ComplexityFilters, LearningGoalsRigorViewModel.ComplexityFilter>)data[2];
        var complexityFilterChanged = complexityFilters.Where(i => i.Value.Selected).Select(v => (int)v.Key).ToList();
        // Three values are possible for each setting. Some but not all filters selected stores
        // their keys, for example keys 1 and 4 out of 3 filters give [1, 4]. All selected stores
        // [0], and none selected stores [-2].
        viewModel.LearningScope.ImportanceSettings[sectionName] = importanceFilterChanged.Count > 0
            ? (importanceFilterChanged.Count != importanceFilters.Count ? importanceFilterChanged : [0])
            : [-2];
        viewModel.LearningScope.ComplexitySettings[sectionName] = complexityFilterChanged.Count > 0
            ? (complexityFilterChanged.Count != complexityFilters.Count ? complexityFilterChanged : [0])
            : [-2];
        // This list replaces any rows still waiting from an earlier change.
        rowsToReload = (List<int>)data.Last();
        viewModel.UpdateLearningScope.Execute();
    }

    public override void OnAttachedToRecyclerView(RecyclerView recyclerView)
    {
        base.OnAttachedToRecyclerView(recyclerView);
        // The RecyclerView is kept so later item holders can be given it.
        parentRecyclerView = recyclerView;
    }

    public void ClearRowsToReload()
    {
        rowsToReload.Clear();
    }
}
