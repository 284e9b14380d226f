/*
 * Statistics chart exposed as a string subject, with previous and next buttons and a write-only
 * Width.
 */
using Nornetix.Core.Presentation.Cases.PostNewCase;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.ProfileInfo.ActivityCharts
{
    public interface IStatisticsChartViewModel
    {
        ISubject<string> Chart { get; }
        ITextButtonViewModelV2 Previous { get; }
        ITextButtonViewModelV2 Next { get; }
        int Width { set; }
    }
}
