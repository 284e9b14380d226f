/*
 * Builds a group's activity chart for one report type. It loads period data through a keyed cache,
 * picks the data series that matches the selected time range, and in the daily range also picks
 * one of three decades. Fetch starts the load. A subscription over the decade, the selected range
 * and the loading flag pushes the matching series into one shared chart data object, and the
 * chart's script and options read that object lazily. Next and Prev move the decade between 1 and
 * 3. Equality and hashing use only the report type.
 */
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using static Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts.ChartExtensions;
using static Nornetix.CrossCutting.Data.RangeModels.RangeExtensions;
using static Nornetix.CrossCutting.Extensions.ObjectExtensions;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics;

public class DailyActivityReportViewModel : ILocalizable, IDailyActivityReportChartViewModel, IDailyActivityReportViewModel
{
    /// <summary>
    /// All wiring happens here, and the subscription is tied to the passed-in subscriptions, so
    /// disposing that collection stops chart updates.
    /// </summary>
    public DailyActivityReportViewModel(int groupId, DailyActivityReportType reportType, IApiService api,
        ITenantProvider tenant, CompositeDisposable subscriptions)
    {
        ReportType = reportType;
        Title = new ReportName(reportType).ToString();

        // The loader ignores its key argument and uses the captured groupId and reportType. The
        // key then serves only to tell cached entries apart by equality.
        cache = new Cache<DailyActivityReportType, GraphPeriodData>(
            (_, ct) => api.PassAnalytics.GetDailyActivityCharts(tenant.Current.Id, groupId, reportType, ct),
            (x, y) => x.Equals(y));

        // Each As(out ...) call grabs a stage of the pipeline: data exposes the last Result the
        // subscription reads, and loading exposes the IsLoading flag that drives both the chart
        // and the redraw.
        fetch = IAsyncMethod
            .Create<GraphPeriodData>(async ct => await cache.Execute(reportType, ct))
            .As<IAsyncMethod<GraphPeriodData>>(out var data)
            .WithLoadingIndication()
            .As<NotifyLoadingAsyncMethod>(out var loading)
            .Log(() => $"Fetch graph data for {groupId} {reportType}")
            .FailSafe();

        // The selector picks the Daily item as the initial value, so the chart opens on the daily
        // range with Next and Prev visible.
        DisplayedTime = new SelectFieldViewModel<Localizable<DailyActivityTimeRange>>(static x => x.Items.First(a => a.Value == DailyActivityTimeRange.Daily))
        {
            DataSource = new LocalizableEnumDataSource<DailyActivityTimeRange>(
                new Localizable<DailyActivityTimeRange>(DailyActivityTimeRange.Daily, "Day"),
                new Localizable<DailyActivityTimeRange>(DailyActivityTimeRange.Weekly, "Week"),
                new Localizable<DailyActivityTimeRange>(DailyActivityTimeRange.Monthly, "Month"),
                new Localizable<DailyActivityTimeRange>(DailyActivityTimeRange.Quarterly, "Quarter"),
                new Localizable<DailyActivityTimeRange>(DailyActivityTimeRange.Yearly, "Year")
            )
        };

        // The draw script and the options below take lambdas instead of values, so they read
        // whatever data Set stored most recently.
        new GoogleChartDataWithMetadata(new ManualGoogleChartData(loading.IsLoading)).As(out var chartDataWithMetadata);

        Chart = new UniversalGoogleChartViewModel(
            new DrawActivityChartScript(() => chartDataWithMetadata.DataDescription),
            new ActivityChartOptions(() => chartDataWithMetadata.Series),
            chartDataWithMetadata, subscriptions);

        // Next raises the decade; with the "[1, 3)" condition it is enabled only at decades 1 and
        // 2. For example, 2 becomes 3, which maps to the first decade's data.
        Next = new TextButtonViewModelV2(
                new ImmutableTitle("Next Period >"),
                new ExecuteWhen(async ct =>
                    {
                        var value = decade.Value;
                        value += 1;
                        // The value is clamped back into 1 to 3, so a call made while disabled
                        // still cannot push the decade out of range.
                        value = value.MakeItIn("[1, 3]");
                        decade.OnNext(value);
                    },
                    decade.Select(x => x.In("[1, 3)"))).As(out var nextExecution),
                new VisibleIf(DisplayedTime.Value.Select(x => x.Value == DailyActivityTimeRange.Daily)),
                nextExecution);

        // Prev mirrors Next: it is enabled only at 2 and 3, and 3 becomes 2 while 2 becomes 1.
        Prev = new TextButtonViewModelV2(
                new ImmutableTitle("< Previous Period "),
                new ExecuteWhen(async ct =>
                    {
                        var value = decade.Value;
                        value -= 1;
                        value = value.MakeItIn("[1, 3]");
                        decade.OnNext(value);
                    },
                    decade.Select(x => x.In("(1, 3]"))).As(out var prevExecution),
                new VisibleIf(DisplayedTime.Value.Select(x => x.Value == DailyActivityTimeRange.Daily)),
                prevExecution);

        // IsLoading is combined here so the chart redraws when a fetch finishes and Result is
        // filled. The value is discarded, and its change alone re-runs the switch.
        decade.DistinctUntilChanged().TogetherWith(DisplayedTime.Value, loading.IsLoading).Subscribe(x =>
        {
            var (decade, time, _) = x;

            // Before the first successful fetch there is no result and nothing is drawn.
            if (data.Result is {} result)
            {
                switch (time.Value)
                {
                    case DailyActivityTimeRange.Daily:
                        // The decade number runs opposite to the data names. Decade 1 shows the
                        // third decade and 3 shows the first. Because decade starts at 3, the
                        // first decade is shown initially.
                        switch (decade)
                        {
                            case 1:
                                chartDataWithMetadata.Set(result.DataThirdDecade, result.Description.ToArray());
                                break;
                            case 2:
                                chartDataWithMetadata.Set(result.DataSecondDecade, result.Description.ToArray());
                                break;
                            case 3:
                                chartDataWithMetadata.Set(result.DataFirstDecade, result.Description.ToArray());
                                break;
                        }

                        break;
                    case DailyActivityTimeRange.Weekly:
                        chartDataWithMetadata.Set(result.DataTheeMonthWeekly, result.Description.ToArray());
                        break;
                    case DailyActivityTimeRange.Monthly:
                        chartDataWithMetadata.Set(result.DataMonthly, result.Description.ToArray());
                        break;
                    case DailyActivityTimeRange.Quarterly:
                        chartDataWithMetadata.Set(result.DataQuarterly, result.Description.ToArray());
                        break;
                    case DailyActivityTimeRange.Yearly:
                        chartDataWithMetadata.Set(result.DataYearly, result.Description.ToArray());
                        break;
                    default:
                        // A range value added without a case here would throw inside the
                        // subscription.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }).InScopeOf(subscriptions);
    }

    /// <summary>
    /// The call is not awaited, so Fetch returns before the data arrives, and the subscription
    /// draws the chart once loading ends.
    /// </summary>
    public void Fetch()
    {
        fetch.InvokeAsync();
    }

    public string Title { get; }

    public DailyActivityReportType ReportType { get; }

    public IGoogleChartViewModel Chart { get; }

    public ITextButtonViewModelV2 Prev { get; }

    public ITextButtonViewModelV2 Next { get; }

    public SelectFieldViewModel<Localizable<DailyActivityTimeRange>> DisplayedTime { get; }

    /// <summary>
    /// Only ReportType is compared, so two instances for different groups but the same report type
    /// are equal.
    /// </summary>
    protected bool Equals(IDailyActivityReportViewModel other)
    {
        return ReportType.Equals(other.ReportType);
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj is not IDailyActivityReportViewModel that) return false;
        return Equals(that);
    }

    /// <summary>
    /// Hashing by ReportType keeps GetHashCode consistent with Equals.
    /// </summary>
    public override int GetHashCode()
    {
        return ReportType.GetHashCode();
    }

    public virtual string ToLocalizedString()
    {
        return Title;
    }

    public override string ToString()
    {
        return ToLocalizedString();
    }

    private readonly Cache<DailyActivityReportType, GraphPeriodData> cache;
    private readonly FailSafeAsyncMethod fetch;
    /// <summary>
    /// Holds the decade from 1 to 3 that the daily range shows. It starts at 3, and both buttons
    /// and the chart subscription read it.
    /// </summary>
    private readonly BehaviorSubject<int> decade = new BehaviorSubject<int>(3);
}
