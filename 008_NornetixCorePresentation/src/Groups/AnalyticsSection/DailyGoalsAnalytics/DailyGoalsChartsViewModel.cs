/*
 * Drives three line charts of daily reading data for one pass group, paged through windows of
 * Delta days that end Offset days from now. Prev and Next shift offset by Delta and push the new
 * value into currentOffset. Each distinct value starts a fetch through the cache, so a window
 * already loaded reuses its stored task. Initialize must run before the first fetch, because the
 * request reads parameters!.PassGroupId, and Started emits the first offset.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.PassStatistics;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;

public class DailyGoalsChartsViewModel : ReactiveViewModel, IHasInitializer<DailyGoalsChartsViewModel.Parameters>, ITitleProvider
{
    private readonly PassTitleViewModel passTitle;
    private readonly Cache<RequestParameters, DailyReadingChartData> cache;
    private Parameters? parameters;
    private readonly ReplaySubject<int> currentOffset = new(1) ;
    /// <summary>
    /// Starts at -1, so the first window runs from -8 to -1 days with Delta 7.
    /// </summary>
    private readonly IntInRange offset = new("[-inf, -1]") { Int = -1 };
    /// <summary>
    /// Window length in days, used both for the request range and for each paging step.
    /// </summary>
    private int delta = 7;

    public DailyGoalsChartsViewModel(
        IDateTime now,
        IApiService api,
        ITenantProvider tenant)
    {
        // The range is now+Offset-Delta to now+Offset; Offset -8 with Delta 7 asks for -15 to -8
        // days. The key holds only GroupId and Offset, so Delta is not part of it.
        cache = new Cache<RequestParameters, DailyReadingChartData>(
            (p, ct) => api.PassAnalytics.GetDailyReadingCharts(
                tenant.Current.Id,
                p.GroupId,
                now.DateTime.AddDays(p.Offset - Delta),
                now.DateTime.AddDays(p.Offset),
                ct),
            (x, y) => x.Equals(y));
            IAsyncMethod
                .Create(async ct =>
                {
                    // Reads the current offset when the fetch runs, not when it was triggered.
                    return await cache.Execute(new RequestParameters{ GroupId = parameters!.PassGroupId, Offset = offset.Int }, ct);
                })
                .As<IAsyncMethod<DailyReadingChartData>>(out var data)
                .WithLoadingIndication()
                .As<NotifyLoadingAsyncMethod>(out var loading)
                .Log(() => $"Fetch graph data for range [{offset.Int - Delta},{offset.Int}]")
                .FailSafe()
                .As<FailSafeAsyncMethod>(out var fetch);

        Overall = new UniversalGoogleChartViewModel(new DrawLinearChartScript(),
            GoogleChartStyles.Linear,
                new GoogleChartData(loading.IsLoading,
                    new Reference<object>(() => data.Result.Overall)),
                Subscriptions);

        Learning = new UniversalGoogleChartViewModel(new DrawLinearChartScript(),
            GoogleChartStyles.Linear,
            new GoogleChartData(loading.IsLoading,
                new Reference<object>(() => data.Result.Learning)),
                Subscriptions);

        Reinforcement = new UniversalGoogleChartViewModel(new DrawLinearChartScript(),
            GoogleChartStyles.Linear,
            new GoogleChartData(loading.IsLoading,
                new Reference<object>(() => data.Result.Reinforcement)),
                Subscriptions);

        passTitle = new PassTitleViewModel();

        // Because of DistinctUntilChanged below, a later Started with an unchanged offset does not
        // fetch again.
        Started
            .Subscribe(_ =>
            {
                currentOffset.OnNext(offset.Int);
            })
            .InScopeOf(Subscriptions);

        // Next is enabled only while one more step forward keeps offset at or below -1. With Delta
        // 7, offset -8 allows it and -1 does not.
        var next = new ExecuteWhen(
            async ct =>
            {
                offset.Int += Delta;
                currentOffset.OnNext(offset.Int);
            },
            currentOffset.Select(x => x <= -1 - Delta));

        Next = new TextButtonViewModelV2(
            new ImmutableTitle("Next Period >"),
            next,
            new AlwaysVisible(),
            next);

        // Previous has no lower bound, so paging back is always possible.
        Prev = new TextButtonViewModelV2(
            new ImmutableTitle("< Previous Period "),
            new AlwaysEnabled(),
            new AlwaysVisible(),
            new ExecuteAsync(async ct =>
            {
                offset.Int -= Delta;
                currentOffset.OnNext(offset.Int);
            }));

        // The fetch is fired without awaiting; errors are handled inside the fail-safe wrapper,
        // and the charts pick up data.Result through their lazy references.
        currentOffset
            .DistinctUntilChanged()
            .Subscribe(_ =>
            {
                fetch.InvokeAsync();
            })
            .InScopeOf(Subscriptions);
    }

    public void Initialize(Parameters parameters)
    {
        this.parameters = parameters;

        passTitle.Set(parameters);
    }

    /// <summary>
    /// Untyped entry point; an argument that isn't Parameters throws InvalidCastException.
    /// </summary>
    public void Initialize(object parameters)
    {
        Initialize((Parameters)parameters);
    }

    public string Title => "Daily Reading Charts";

    public int Delta { get => delta; set => delta = value; }

    public IGoogleChartViewModel Reinforcement { get; }
    public IGoogleChartViewModel Overall { get; }
    public IGoogleChartViewModel Learning { get; }

    public ITextButtonViewModelV2 Prev { get; }
    public ITextButtonViewModelV2 Next { get; }

    public class Parameters
    {
        public string? PassName { get; set; }
        public string? PassUrl { get; set; }
        public int PassGroupId { get; set; }
    }

    public IPassTitleViewModel PassTitle => passTitle;

    /// <summary>
    /// A record, so the cache's x.Equals(y) compares GroupId and Offset by value.
    /// </summary>
    private record RequestParameters
    {
        public int GroupId { get; set; }
        public int Offset { get; set; }
    }
}
