using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.UniversalCharts;

/// <summary>
/// A chart drawn by Script into the page at Endpoint: each new data, and each width change, gives
/// the view the data with the options filled for the current width.
/// </summary>
public class UniversalGoogleChartViewModel : IGoogleChartViewModel
{
    private readonly IGoogleChartData data;
    private readonly BehaviorSubject<int> width = new(0);
    private readonly ReplaySubject<IGoogleChartViewModel.ChartInfo> info = new(1);
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    private bool logging;

    public UniversalGoogleChartViewModel(IGoogleChartData data, CompositeDisposable subscriptions)
        : this(null, null, data, subscriptions)
    {
    }

    public UniversalGoogleChartViewModel(IChartScript script, IJson options, IGoogleChartData data,
        CompositeDisposable subscriptions)
    {
        this.data = data;
        Script = script;
        Options = options;

        // Options are read when the data arrives, so a script and options set just before the data
        // go with it.
        subscriptions.Add(data.CombineLatest(width.DistinctUntilChanged(), (d, w) => new IGoogleChartViewModel.ChartInfo
            {
                Data = d,
                Options = Options.Set("width", w)
            })
            .Subscribe(x =>
            {
                if (logging)
                {
                    logger.Debug($"Chart data: {x.Data}; options: {x.Options}");
                }

                info.OnNext(x);
            }));
    }

    public int Width
    {
        get => width.Value;
        set => width.OnNext(value);
    }

    public IObservable<IGoogleChartViewModel.ChartInfo> Info => info;

    public IChartScript Script { get; set; }

    public IJson Options { get; set; }

    public IUri Endpoint { get; set; } = new UniversalChartUriTemplate(IUri.PassAnalytics, IGoogleChartViewModel.ChartSdk.Core);

    public IObservable<bool> IsBusy => data.IsBusy;

    public UniversalGoogleChartViewModel EnableLogging()
    {
        logging = true;
        return this;
    }
}
