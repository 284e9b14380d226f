/*
 * Supplies the four activity filters with their display labels, in the order All, Learn,
 * Reinforcement, and then Learn and Reinforcement combined.
 */
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class ResidentsFilterDataSource : LocalizableEnumDataSource<ActivityFilter>
{
    public ResidentsFilterDataSource() : base(
        new Localizable<ActivityFilter>(ActivityFilter.All, "All Residents"),
        new Localizable<ActivityFilter>(ActivityFilter.Learn, "Undone Learn"),
        new Localizable<ActivityFilter>(ActivityFilter.Reinforcement, "Incomplete Reinforce"),
        new Localizable<ActivityFilter>(ActivityFilter.LearnAndReinforcement, "All Incomplete"))
    {
    }
}
