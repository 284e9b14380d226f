/*
 * Drives one paged column chart of daily activity for a group. Fetch marks the model active and
 * loads data for the period chosen in DisplayedTime through a cache that calls the API. After that
 * first Fetch, later period changes reload the data. The loaded result holds several pages, and
 * pageIndex picks which one is drawn. The Prev and Next buttons move the index, and a subscription
 * pushes the chosen page and the column description into the shared chart data whenever the index
 * changes or loading ends.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.CrossCutting.Data.RangeModels;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics
{
    public class DailyActivityTimeReportViewModel : IDailyActivityReportChartViewModel
    {
        public IGoogleChartViewModel Chart { get; }
        public ITextButtonViewModelV2 Prev { get; }
        public ITextButtonViewModelV2 Next { get; }
        public SelectFieldViewModel<Localizable<DailyActivityTimeRange>> DisplayedTime { get; }

        private readonly Cache<TimePeriod, Nornetix.Core.Data.PassStatistics.ActivityByDateGraphSinglePeriodData> cache;
        private readonly Common.Methods.FailSafeAsyncMethod fetch;
        private readonly BehaviorSubject<int> pageIndex = new(0);
        /// <summary>
        /// Stays false until Fetch runs, so the period subscription below does not load data before
        /// the view asks for it.
        /// </summary>
        private bool isActive = false;
        private int maxPageIndex;

        public DailyActivityTimeReportViewModel(int groupId, int pageSize, int totalItems, IApiService api,
            ITenantProvider tenant, System.Reactive.Disposables.CompositeDisposable subscriptions)
        {
            // Last reachable page index. With 30 items and page size 7 this is ceil(30 / 7) - 1 =
            // 4, so pages 0..4 are reachable.
            maxPageIndex = (int)Math.Ceiling(totalItems.ToFloat() / pageSize.ToFloat()) - 1;
            // Loader keyed by TimePeriod: each call passes the period, page size and total count
            // to the API, and keys are compared with Equals.
            cache = new Cache<TimePeriod, Nornetix.Core.Data.PassStatistics.ActivityByDateGraphSinglePeriodData>(
                async (timeRange, ct) =>
                {
                    return await api.PassAnalytics.GetDailyActivityTimeCharts(
                        tenant.Current.Id, groupId, timeRange, pageSize, totalItems, ct);
                }, (x, y) => x.Equals(y)
            );

            // The As calls capture inner stages of the wrapper chain: data exposes the fetched
            // Result and loading exposes IsLoading, while fetch keeps the outermost wrapper that
            // callers invoke. DisplayedTime is read when the call runs, not here, so it can be
            // assigned later in the constructor.
            fetch = Common.Methods.IAsyncMethod.Create<Nornetix.Core.Data.PassStatistics.ActivityByDateGraphSinglePeriodData>(async (ct) =>
            {
                return await cache.Execute(DisplayedTime.CurrentValue.Value.ToTimePeriod(), ct);
            })
                .As<Common.Methods.IAsyncMethod<Nornetix.Core.Data.PassStatistics.ActivityByDateGraphSinglePeriodData>>(out var data)
                .WithLoadingIndication()
                .As<Common.Methods.NotifyLoadingAsyncMethod>(out var loading)
                .Log(() => $"Fetch graph data for {groupId} {DisplayedTime.CurrentValue.Value}")
                .FailSafe();

            new GoogleChartDataWithMetadata(new ManualGoogleChartData(loading.IsLoading))
            {
                VisibleInLegend = true
            }.As<GoogleChartDataWithMetadata>(out var chartDataWithMetadata);
            // The script and options take lambdas, so each render reads the description and series
            // last set on the chart data.
            Chart = new UniversalGoogleChartViewModel(
                new DrawActivityChartScript(() => chartDataWithMetadata.DataDescription),
                new ActivityChartOptions(() => chartDataWithMetadata.Series),
                chartDataWithMetadata, subscriptions).EnableLogging();

            // Next lowers the index by one and is enabled only for indexes in (0, max]; Prev
            // raises it and is enabled only for [0, max). With maxPageIndex 4, Next works from
            // 1..4 and Prev from 0..3, so the index stays in 0..4. When totalItems is 0,
            // maxPageIndex is -1 and neither range holds any index. Both buttons show only when
            // there are more items than fit on one page.
            Next = new TextButtonViewModelV2(new ImmutableTitle("Next Period >"),
                new ExecuteWhen(async ct =>
                    {
                        var x = pageIndex.Value;
                        x--;
                        x = x.MakeItIn($"[0, {maxPageIndex}]");
                        pageIndex.OnNext(x);
                    },
                    pageIndex.Select(x => x.In($"(0, {maxPageIndex}]"))).As<ExecuteWhen>(out var next),
                new VisibleIf(totalItems > pageSize),
                next);

            Prev = new TextButtonViewModelV2(new ImmutableTitle("< Previous Period "),
                new ExecuteWhen(async ct =>
                    {
                        var x = pageIndex.Value;
                        x++;
                        x = x.MakeItIn($"[0, {maxPageIndex}]");
                        pageIndex.OnNext(x);
                    },
                    pageIndex.Select(x => x.In($"[0, {maxPageIndex})")))
                    .As<ExecuteWhen>(out var prev), new VisibleIf(totalItems > pageSize),
                prev);

            // The selector makes Daily the default selection.
            DisplayedTime =
                new SelectFieldViewModel<Localizable<DailyActivityTimeRange>>
                (x => x.Items.First(a => a.Value == DailyActivityTimeRange.Daily))
                {
                    DataSource = new LocalizableEnumDataSource<DailyActivityTimeRange>(
                        new Localizable<DailyActivityTimeRange>(
                            DailyActivityTimeRange.Daily, "Day"),
                        new Localizable<DailyActivityTimeRange>(
                            DailyActivityTimeRange.Weekly, "Week"),
                        new Localizable<DailyActivityTimeRange>(
                            DailyActivityTimeRange.Monthly, "Month"),
                        new Localizable<DailyActivityTimeRange>(
                            DailyActivityTimeRange.Quarterly, "Quarter"),
                        new Localizable<DailyActivityTimeRange>(
                            DailyActivityTimeRange.Yearly, "Year")
                    )
                };

            // DistinctUntilChanged skips a repeat of the same period, so no redundant reload
            // starts.
            DisplayedTime.Value.WhereNotNull().DistinctUntilChanged().Subscribe(_ =>
            {
                if (!isActive) return;
                fetch.InvokeAsync();
            }).InScopeOf(subscriptions);

            // Nothing is drawn while loading, before any result exists, or when the index is past
            // the last page: with 3 pages, index 4 leaves the chart as it was.
            pageIndex.DistinctUntilChanged().TogetherWith(loading.IsLoading).Subscribe(x =>
            {
                var (index, isLoading) = x;
                if (isLoading) return;
                if (data.Result == null || data.Result.Pages.Count <= index) return;

                chartDataWithMetadata.Set(
                    data.Result.Pages[index],
                    data.Result.Description.ToArray()
                );
            }).InScopeOf(subscriptions);
        }

        /// <summary>
        /// Must be called once to turn on reloading when the period changes; it also starts the
        /// first load.
        /// </summary>
        public void Fetch()
        {
            isActive = true;
            fetch.InvokeAsync();
        }
    }
}
