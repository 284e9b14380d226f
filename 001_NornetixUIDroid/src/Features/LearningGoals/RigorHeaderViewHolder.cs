/*
 * Wraps an inflated learning-objective cell as a RecyclerView row and exposes its text view as
 * Title.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.LearningGoals;

public class RigorHeaderViewHolder : RecyclerView.ViewHolder
{
    public TextView Title { get; }

    public RigorHeaderViewHolder(View itemView)
        : base(itemView)
    {
        Title = itemView.FindViewById<TextView>(Resource.Id.item_container);
    }

    /// <summary>
    /// Passing false for attachToRoot leaves adding the view to the RecyclerView, while parent
    /// still supplies layout parameters.
    /// </summary>
    public static RigorHeaderViewHolder Create(ViewGroup parent)
        => new RigorHeaderViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.cell_learning_goal_learning_objective, parent, false));
}
