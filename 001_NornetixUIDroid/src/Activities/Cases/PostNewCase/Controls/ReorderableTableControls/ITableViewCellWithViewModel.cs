using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.ReorderableTableControls;

/// <summary>
/// A table's cell: its view holder, and Set to show an item.
/// </summary>
public interface ITableViewCellWithViewModel<in T>
{
    RecyclerView.ViewHolder Self { get; }

    void Set(T vm);
}
