/*
 * Holds the row that shows a single total-days count, taking the views from the
 * item_rigor_total_days layout.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.LearningGoals;

public class RigorTotalDaysViewHolder(View itemView) : RecyclerView.ViewHolder(itemView)
{
    public TextView Title { get; } = itemView.FindViewById<TextView>(Resource.Id.learning_goals_rigor_filters);

    public TextView TotalDays { get; } = itemView.FindViewById<TextView>(Resource.Id.learning_goals_rigor_text_view_last_4);

    public void SetValue(int data)
    {
        // The whole number is shown as plain text with no unit.
        TotalDays.Text = $"{data}";
    }

    public static RigorTotalDaysViewHolder Create(ViewGroup parent)
    {
        return new RigorTotalDaysViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_rigor_total_days, parent, false));
    }
}
