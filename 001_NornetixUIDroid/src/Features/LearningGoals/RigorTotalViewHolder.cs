/*
 * Holds the totals row, which shows units, total time and minutes per day from a three-value list.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Nornetix.UI.Droid.Features.LearningGoals;

public class RigorTotalViewHolder(View itemView) : RecyclerView.ViewHolder(itemView)
{
    public TextView MinutesPerDay { get; } = itemView.FindViewById<TextView>(Resource.Id.learning_goals_rigor_text_view3);

    public TextView TotalTime { get; } = itemView.FindViewById<TextView>(Resource.Id.learning_goals_rigor_text_view_total_time);

    public TextView UnitsCount { get; } = itemView.FindViewById<TextView>(Resource.Id.learning_goals_rigor_text_view_total_units);

    public static RigorTotalViewHolder Create(ViewGroup parent)
    {
        return new RigorTotalViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_rigor_total, parent, false));
    }

    /// <summary>
    /// Index 0 is shown as the unit count, index 1 with an "h" suffix and index 2 with an "m"
    /// suffix. For example, [12, 3.5, 20] shows 12, 3.5h and 20m.
    /// </summary>
    public void SetValue(List<double> data)
    {
        MinutesPerDay.Text = $"{data[2]}m";
        TotalTime.Text = $"{data[1]}h";
        UnitsCount.Text = $"{data[0]}";
    }
}
