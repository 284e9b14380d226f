/*
 * Base for reports that show one chart and one not-taken list per calendar month, for a fixed
 * number of months counting back from now. Subclasses only choose the API call and the report
 * type. The base builds the month view models once in the constructor and fills them all from a
 * single fetch. Fetch starts the wrapped load without awaiting it, while isBusy and failed publish
 * its state to the view.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Data.RangeModels;
using Nornetix.CrossCutting.Extensions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics.Reports.SelfMasteryAndTime
{
  public abstract class PredefinedPeriodsReportViewModel : IReportViewModel, IReloadable, ILoadable
  {
    private readonly BehaviorSubject<bool> failed = new BehaviorSubject<bool>(false);
    /// <summary>
    /// Starts true so the view shows busy before the first Fetch runs.
    /// </summary>
    private readonly BehaviorSubject<bool> isBusy = new BehaviorSubject<bool>(true);
    private readonly FailSafeAsyncMethod fetch;

    public PredefinedPeriodsReportViewModel(
      Reference<int> groupId,
      CompositeDisposable subscriptions,
      IDateTime now,
      INavigationService navigation,
      int monthsDisplayed
    )
    {
      // With monthsDisplayed 16 the half-open range gives offsets 0 to 15, so Periods[0] is the
      // current month and Periods[15] is fifteen months back.
      Periods = 
        (from backInTime in RangeExtensions.EnumerateIntegers($"[0, {monthsDisplayed})")
        let date = now.DateTime.AddMonths(-backInTime)
        select new ActivityByResidentPeriodViewModel(new RawDateTime(date), navigation, subscriptions)
        )
        .ToArray();

      fetch = IAsyncMethod.Create(async ct =>
                {
                  // groupId.Value is read when the load runs, not when the view model is built, so
                  // the group can be set after construction.
                  var chartData = await GetDataAsync(groupId.Value, monthsDisplayed, ct);
                  Periods.ForEach(
                    period => period.Set(chartData)
                  );
                })
                .Log($"Loading data for {groupId}")
                .HandleUnauthorized(false)
                .ShowLoader(isBusy)
                .ShowError(failed)
                .RunOnceIfSuccess()
                .Log(() => $"Fetch graph data for {groupId} {ReportType}")
                .FailSafe();
    }

    public void Fetch() => fetch.InvokeAsync();

    /// <summary>
    /// Reload has no separate path; it reruns the same wrapped fetch.
    /// </summary>
    public void Reload() => Fetch();

    public string Title => new ReportName(ReportType).ToString();

    public ActivityByResidentPeriodViewModel[] Periods { get; }

    protected abstract Task<ActivityByResidentPeriodData[]> GetDataAsync(int groupId, int months, CancellationToken ct);

    public IObservable<bool> Failed => failed;

    public IObservable<bool> IsBusy => isBusy;

    public abstract ActivityByResidentReportType ReportType { get; }

    public class ActivityByResidentPeriodViewModel : IReportSectionWithResidentsViewModel
    {
      private readonly IDateTime period;
      private readonly INavigationService navigation;

      public ResidentsSectionViewModel NotEnteredResidents { get; } = new ResidentsSectionViewModel
      {
        Title = "NOT TAKEN"
      };

      public ActivityByResidentPeriodViewModel(
        IDateTime period,
        INavigationService navigation,
        CompositeDisposable subscriptions
      )
      {
        this.period = period;
        this.navigation = navigation;
        ResidentsChart = new BarChartViewModel(BarChartViewModel.Style.Origin, subscriptions);
      }

      public BarChartViewModel ResidentsChart { get; }

      /// <summary>
      /// Uses the first day of the period's month formatted with invariant culture, so March
      /// becomes MAR regardless of device language.
      /// </summary>
      public string Title => new DateTime(
        period.DateTime.Year,
        period.DateTime.Month,
        1
      )
        .ToString("MMM", CultureInfo.InvariantCulture)
        .ToUpper();

      public ActivityByResidentPeriodViewModel Set(ActivityByResidentPeriodData[] data)
      {
        // Matches on year and month only; if the response has no entry for this month, the period
        // keeps whatever it showed before.
        var found = data.FirstOrDefault(x => x.Year == period.DateTime.Year && x.Month == period.DateTime.Month);
        if (found != null)
        { 
          Set(found);
        }
        return this;
      }

      public ActivityByResidentPeriodViewModel Set(ActivityByResidentPeriodData data)
      {
        // Replaces the not-taken list and the chart together from one entry.
        NotEnteredResidents.Residents = data.NotEnteredUsers
          .Select(x => new ResidentViewModel(x, navigation))
          .ToArray();
        ResidentsChart.Set(data.Description, data.Data);
        return this;
      }
    }
  }
}
