/*
 * Chart selector contracts. One pairs a dimension select field with a time period field; the other
 * pairs an earnings select field, typed as a localizable bool, with the same kind of period field.
 */
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.ProfileInfo.ActivityCharts
{
    /// <summary>
    /// The dimensions offered through IDimentionsWithPeriodsViewModel.Dimensions.
    /// </summary>
    public enum Dimension
    {
        Units,
        BadgePoints,
        PeakCredits,
        CmeCredits,
        Time
    }

    public interface IDimentionsWithPeriodsViewModel 
    {
        SelectFieldViewModel<Localizable<Dimension>> Dimensions { get; }
        SelectFieldViewModel<Localizable<TimePeriod>> Periods { get; }
    }

    public interface IEarningsWithPeriodsViewModel
    {
        SelectFieldViewModel<Localizable<bool>> Earnings { get; }
        SelectFieldViewModel<Localizable<TimePeriod>> Periods { get; }
    }
}
