using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Presentation.LearningGoals;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework.Recycling;

namespace Nornetix.UI.Droid.Features.LearningGoals;

/// <summary>
/// One content type of the rigor list: its name, units, total time and minutes a day; it expands
/// to show the section's filters.
/// </summary>
public class RigorSectionViewHolder : RecyclerView.ViewHolder, IExpandable
{
    public RigorSectionViewHolder(View itemView)
        : base(itemView)
    {
        Title = itemView.FindViewById<TextView>(Resource.Id.title);
        Units = itemView.FindViewById<TextView>(Resource.Id.learning_goals_rigor_units);
        TotalTime = itemView.FindViewById<TextView>(Resource.Id.learning_goals_rigor_total_time);
        MinutesPerDay = itemView.FindViewById<TextView>(Resource.Id.learning_goals_rigor_minutes_per_day);
        Toggler = itemView.FindViewById<ImageView>(Resource.Id.toggler);
    }

    public TextView Title { get; }
    public TextView Units { get; }
    public TextView TotalTime { get; }
    public TextView MinutesPerDay { get; }
    public ImageView Toggler { get; }

    /// <summary>
    /// The node holds one entry: the content type's name and its figures.
    /// </summary>
    public void SetValue(Dictionary<string, LearningGoalsRigorViewModel.ContentInfo> contents, LearningGoalsRigorViewModel viewModel)
    {
        var (name, info) = contents.First();
        Title.Text = name;
        Units.Text = info.UnitsCount.ToString();
        TotalTime.Text = $"{System.Math.Ceiling(info.TotalTime / 60.0)} h";
        MinutesPerDay.Text = $"{System.Math.Ceiling(info.MinutesPerDay)} min";
    }

    public void SetExpanded(bool expanded, bool animated = false)
    {
        Toggler.ExpandRotate(expanded, animated);
    }

    public static RigorSectionViewHolder Create(ViewGroup parent)
        => new RigorSectionViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_rigor_section, parent, false));
}
