/*
 * Builds the view models behind the profile activity charts. Selectors for dimension, earnings
 * view and time period feed a ChartReference, which rebuilds the chart URI on each change and
 * publishes it through a BehaviorSubject. EditorialActivityChartViewModel wires its Earnings and
 * Periods selections into one ChartReference and forwards the URI stream into a single-value
 * replay subject for the view. It also hands that same reference to the previous and next period
 * buttons. Paging is kept as a page index of zero or below, where each step back adds ItemsCount
 * to the skip argument. Helper classes turn enum values into labels, URL segments and localizable
 * data sources.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields.Traits;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection;
using ActivityByDateAnalytics = Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;

/// <summary>
/// Exposes a fixed chart URI and selectors with no ChartReference behind them, so nothing here
/// reacts to selection, button or width changes.
/// </summary>
public class ActivityChartViewModelForTests : IStatisticsChartViewModel, IDimentionsWithPeriodsViewModel
{
    private readonly BehaviorSubject<string> chart = new BehaviorSubject<string>("https://prototype.example/mobile/userActivityCharts/11");

    /// <summary>
    /// Offers every dimension, because that Dimensions constructor ignores its ActivityType
    /// argument, and preselects the first item of the data source.
    /// </summary>
    public SelectFieldViewModel<Localizable<Dimension>> Dimensions { get; set; } = new
        (ds => ds.Items.First()) { DataSource = new Dimensions(ActivityType.Learning)};

    public ITextButtonViewModelV2 Previous { get; set; } = new TextButtonViewModelV2("< Previous Period", (Action)null, true, true);

    public ITextButtonViewModelV2 Next { get; set; } = new TextButtonViewModelV2("Next Period >", (Action)null, true, true);

    public ActivityChartViewModelForTests()
    {
        // Starts on the data source's Undefined entry rather than a real period, unlike the
        // editorial view model, which preselects Month.
        Periods = new(ds => ds.Undefined) { DataSource = new TimePeriods() };
    }

    public SelectFieldViewModel<Localizable<TimePeriod>> Periods { get; set; }
    public ISubject<string> Chart => chart;
    public int Width { get; set; }
}

public static class ActivityTypeExtensions
{
    /// <summary>
    /// Gives the display label for an activity type. Teaching is labelled "Educator", and any value
    /// not listed yields an empty string.
    /// </summary>
    public static string ToLocalizedString(this ActivityType activityType)
    {
        switch (activityType)
        {
            case ActivityType.Learning:
                return "Learning";
            case ActivityType.Teaching:
                return "Educator";
            case ActivityType.PatientCare:
                return "Patient Care";
            default:
                return string.Empty;
        }
    }
}

/// <summary>
/// Holds a chart name given directly as a string; ToString returns it, and ChartReference inserts
/// it as the path segment of the chart URI.
/// </summary>
public class ChartName : IChartName
{
    private readonly string name;

    public ChartName(string name)
    {
        this.name = name;
    }

    public override string ToString()
    {
        return name;
    }
}

public class ChartNameFromActivityType : IChartName
{
    private readonly ActivityType activityType;

    public ChartNameFromActivityType(ActivityType activityType)
    {
        this.activityType = activityType;
    }

    /// <summary>
    /// Maps the activity type to its URL path segment. An unlisted value gives an empty segment,
    /// which leaves a double slash before the user id in ChartReference.ToUri.
    /// </summary>
    public override string ToString()
    {
        switch (activityType)
        {
            case ActivityType.Learning:
                return "learn";
            case ActivityType.Teaching:
                return "share";
            case ActivityType.PatientCare:
                return "care";
            default:
                return string.Empty;
        }
    }
}

/// <summary>
/// Holds the query state for one user's chart and republishes the URI whenever any part changes.
/// Each setter writes its field and then calls Invalidate, so assigning several properties in a row
/// emits one URI per assignment, even when the value is unchanged.
/// </summary>
public class ChartReference
{
    /// <summary>
    /// Page index of 0 or below: 0 requests the first ItemsCount items with no skip, and each
    /// previous-page step lowers it by one.
    /// </summary>
    public BehaviorSubject<int> CurrentPage { get; set; } = new BehaviorSubject<int>(0);
    public Dimension? Dimension
    {
        get => dimension;
        set
        {
            dimension = value;
            Invalidate();
        }
    }

    public TimePeriod? TimePeriod
    {
        get => timePeriod;
        set
        {
            timePeriod = value;
            Invalidate();
        }
    }

    public bool? Earning
    {
        get => earning;
        set
        {
            earning = value;
            Invalidate();
        }
    }

    public int ItemsCount
    {
        get => itemsCount;
        set
        {
            itemsCount = value;
            Invalidate();
        }
    }

    /// <summary>
    /// Seeded with the URI built in the constructor; BehaviorSubject hands the newest URI to each
    /// new subscriber.
    /// </summary>
    public BehaviorSubject<string> ActivityChartUri { get; set; }
    private readonly IChartName chartName;
    private readonly int userId;
    private readonly NamedArgument[] predefinedArguments;
    private TimePeriod? timePeriod;
    private Dimension? dimension;
    private bool? earning;
    /// <summary>
    /// These defaults apply until the setters run: seven items per page and a width of 390.
    /// </summary>
    private int itemsCount = 7;
    private int width = 390;

    public ChartReference(IChartName chartName, int userId, params NamedArgument[] predefinedArguments)
    {
        this.chartName = chartName;
        this.userId = userId;
        this.predefinedArguments = predefinedArguments;
        // Created last so that ToUri sees every field assigned. The constructor bypasses the
        // setters, so no Invalidate runs before the subject exists.
        ActivityChartUri = new BehaviorSubject<string>(ToUri());
    }

    public int Width
    {
        get => width;
        set
        {
            width = value;
            Invalidate();
        }
    }

    /// <summary>
    /// Joins Arguments as name=value pairs separated by ampersands. For example, with BaseSiteUrl
    /// ending in a slash, name "edit", user 5, no dimension or period, page -1 and Earning true,
    /// this yields
    /// ...mobile/userActivityCharts/edit/5?take=7&amp;skip=7&amp;earningsView=true&amp;width=390.
    /// </summary>
    public string ToUri() =>
        $"{AppConfig.BaseSiteUrl}mobile/userActivityCharts/{chartName}/{userId}?{Arguments.Select(x => $"{x.Name}={x.Value}").JoinStringsWithoutSkipping("&")}";

    /// <summary>
    /// Has no lower bound, so each call moves one page further back. It first pushes the new index
    /// to CurrentPage subscribers, such as the button view models, and then publishes the new URI.
    /// </summary>
    public void GoToPreviousPage()
    {
        CurrentPage.OnNext(CurrentPage.Value - 1);
        Invalidate();
    }

    public bool HasPreviousPage() => true;

    /// <summary>
    /// Moves toward page 0 but never past it. At page 0 the index stays put, yet Invalidate still
    /// republishes the same URI.
    /// </summary>
    public void GoToNextPage()
    {
        if (CurrentPage.Value < 0)
        {
            CurrentPage.OnNext(CurrentPage.Value + 1);
        }

        Invalidate();
    }

    /// <summary>
    /// Returns true only while paged back, so the next button is disabled on page 0.
    /// </summary>
    public bool HasNextPage() => CurrentPage.Value != 0;

    private void Invalidate()
    {
        ActivityChartUri.OnNext(ToUri());
    }

    /// <summary>
    /// Yields query arguments in a fixed order. Predefined ones come first, then the optional
    /// pointsType and period as enum integers, then take. Skip appears only when paged back and
    /// equals |page| × ItemsCount, so page -3 with 7 items gives skip=21. Next comes earningsView
    /// as lowercase true or false when set, and width comes last.
    /// </summary>
    private IEnumerable<NamedArgument> Arguments
    {
        get
        {
        foreach (var arg in predefinedArguments)
            yield return arg;

        if (Dimension is not null)
            yield return new NamedArgument("pointsType", ((int) Dimension.Value).ToString());

        if (TimePeriod is not null)
            yield return new NamedArgument("period", ((int) TimePeriod.Value).ToString());

        yield return new NamedArgument("take", ItemsCount.ToString());

        if (CurrentPage.Value < 0)
            yield return new NamedArgument("skip", (Math.Abs(CurrentPage.Value)*ItemsCount).ToString());

        if (Earning is not null)
            yield return new NamedArgument("earningsView", Earning.Value.ToString().ToLowerInvariant());

        yield return new NamedArgument("width", this.width.ToString());
    }
    }
}

public class Dimensions : LocalizableEnumDataSource<Dimension>
{
    /// <summary>
    /// Keeps the requested dimensions in argument order; EnumSubset throws if one of them is not
    /// among LocalizableDimensions.
    /// </summary>
    public Dimensions(params Dimension[] dimensions)
        : base(new EnumSubset<Dimension>(new LocalizableDimensions(), dimensions)
            .ToArray())
    {
    }

    /// <summary>
    /// Every measure, whatever the activity type.
    /// </summary>
    public Dimensions(ActivityType activityType)
        : base(new LocalizableDimensions().ToArray())
    {
    }
}

/// <summary>
/// Boolean selector labelled Earnings for true and Items for false; the chosen bool becomes
/// ChartReference.Earning.
/// </summary>
public class Earnings : LocalizableEnumDataSource<bool>
{
    public Earnings() : base(
        new Localizable<bool>(true, "Earnings"),
        new Localizable<bool>(false, "Items"))
    {
    }
}

public class EditorialActivityChartViewModel : ViewModel, IStatisticsChartViewModel, IEarningsWithPeriodsViewModel
{
    /// <summary>
    /// Preselects the first entry, which is true (Earnings).
    /// </summary>
    public SelectFieldViewModel<Localizable<bool>> Earnings { get; set; } = new
        (ds => ds.Items.First()) { DataSource = new Earnings()};

    public SelectFieldViewModel<Localizable<TimePeriod>> Periods { get; set; } = new
        (ds => ds.Items.First(x => x.Value == TimePeriod.Month)) { DataSource = new TimePeriods() };

    private readonly ChartReference chartReference;
    /// <summary>
    /// Replays only the latest URI, so a view that subscribes late still receives the current
    /// chart.
    /// </summary>
    private readonly ReplaySubject<string> chart = new ReplaySubject<string>(1);

    public EditorialActivityChartViewModel(int userId, CompositeDisposable subscriptions)
    {
        // Editorial chart with no predefined arguments. The same reference drives both buttons and
        // the URI stream, so paging and selections combine into one query.
        chartReference = new ChartReference(new ChartName("edit"), userId);

        Previous = new PreviousPeriodButtonViewModel(chartReference, subscriptions);
        Next = new NextPeriodButtonViewModel(chartReference, subscriptions);
        chartReference.ActivityChartUri
            .AssignTo(chart)
            .InScopeOf(subscriptions);

        // Copies each earnings or period selection into the reference, whose setter republishes
        // the URI.
        Earnings.Value.Subscribe(v => chartReference.Earning = v.Value)
            .InScopeOf(subscriptions);

        Periods.Value.Subscribe(v => chartReference.TimePeriod = v.Value)
            .InScopeOf(subscriptions);
    }

    public ISubject<string> Chart => chart;
    public ITextButtonViewModelV2 Previous { get; }
    public ITextButtonViewModelV2 Next { get; }

    /// <summary>
    /// Write-only property. Widths of zero or below are ignored, so the chart keeps its last
    /// positive width, which is 390 at first.
    /// </summary>
    public int Width
    {
        set
        {
            if (value > 0)
                chartReference.Width = value;
        }
    }
}

public class EnumSubset<T> : IEnumerable<Localizable<T>>
{
    private readonly List<Localizable<T>> result;

    public EnumSubset(IEnumerable<Localizable<T>> all, params T[] items)
    {
        // Looks up each requested value in all using Equals. The output follows the order of
        // items, repeated items repeat, and First throws InvalidOperationException when a value is
        // missing.
        result = items.Select(x => all.First(i=> i.Value.Equals(x))).ToList();
    }

    public IEnumerator<Localizable<T>> GetEnumerator() => result.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

public class LocalizableDimensions : LocalizableEnumValues<Dimension>
{
    public LocalizableDimensions() : base(
        new Localizable<Dimension>(Dimension.Units, "Units"),
        new Localizable<Dimension>(Dimension.BadgePoints, "Badge Points"),
        new Localizable<Dimension>(Dimension.PeakCredits, "PEAK Credits"),
        new Localizable<Dimension>(Dimension.CmeCredits, "CME Credits"),
        new Localizable<Dimension>(Dimension.Time, "Time"))
    {
    }
}

/// <summary>
/// Next button: always visible, and enabled only while ChartReference.HasNextPage is true.
/// </summary>
public class NextPeriodButtonViewModel : ITextButtonViewModelV2
{
    public NextPeriodButtonViewModel(ChartReference chartReference, CompositeDisposable subscriptions)
    {
        Title = new ImmutableTitle("Next Period >");

        Visibility = new AlwaysVisible();

        ExecuteWhenEnabled executionInterfaceCast;
        // The command moves the reference one page forward; the ExecuteWhenEnabled produced here
        // is also what Enability exposes.
        Execution = new ExecuteWhenEnabled(async _ => { chartReference.GoToNextPage(); }).As(out executionInterfaceCast);
        Enability = executionInterfaceCast;

        // BehaviorSubject emits the current page on subscribe, so the enabled state is set at once
        // (disabled on page 0) and recomputed on each page change.
        chartReference.CurrentPage
            .Subscribe(_ =>
            {
                Enability.IsEnabled = chartReference.HasNextPage();
            }).InScopeOf(subscriptions);
    }

    public IText Title { get; }
    public IEnability Enability { get; }
    public IVisibility Visibility { get; }
    public IExecution Execution { get; }

}

/// <summary>
/// Previous button: always visible. HasPreviousPage is always true, so it stays enabled however far
/// back the user pages.
/// </summary>
public class PreviousPeriodButtonViewModel : ITextButtonViewModelV2
{
    public PreviousPeriodButtonViewModel(ChartReference chartReference, CompositeDisposable subscriptions)
    {
        Title = new ImmutableTitle("< Previous Period");

        Visibility = new AlwaysVisible();

        ExecuteWhenEnabled executionInterfaceCast;
        Execution = new ExecuteWhenEnabled(async _ => { chartReference.GoToPreviousPage(); }).As(out executionInterfaceCast);
        Enability = executionInterfaceCast;

        chartReference.CurrentPage
            .Subscribe(_ =>
            {
                Enability.IsEnabled = chartReference.HasPreviousPage();
            }).InScopeOf(subscriptions);
    }

    public IText Title { get; }
    public IEnability Enability { get; }
    public IVisibility Visibility { get; }
    public IExecution Execution { get; }

}

public static class TimePeriodExtensions
{
    /// <summary>
    /// Gives the label for a time period; any value without a case here gives an empty string.
    /// </summary>
    public static string ToLocalizedString(this TimePeriod t)
    {
        switch (t)
        {
            case TimePeriod.Day: return "Day";
            case TimePeriod.Week: return "Week"; ;
            case TimePeriod.Month: return "Month"; ;
            case TimePeriod.Quarter: return "Quarter"; ;
            case TimePeriod.Year: return "Year";
            case TimePeriod.AllTime: return "All Time";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Converts the analytics time range to a TimePeriod. Unlisted ranges fall back to Day, and no
    /// range maps to AllTime.
    /// </summary>
    public static TimePeriod ToTimePeriod(
        this ActivityByDateAnalytics.DailyActivityTimeRange timeRange)
    {
        switch (timeRange)
        {
            case ActivityByDateAnalytics.DailyActivityTimeRange.Daily:
                return TimePeriod.Day;
            case ActivityByDateAnalytics.DailyActivityTimeRange.Weekly:
                return TimePeriod.Week;
            case ActivityByDateAnalytics.DailyActivityTimeRange.Monthly:
                return TimePeriod.Month;
            case ActivityByDateAnalytics.DailyActivityTimeRange.Quarterly:
                return TimePeriod.Quarter;
            case ActivityByDateAnalytics.DailyActivityTimeRange.Yearly:
                return TimePeriod.Year;
            default:
                return TimePeriod.Day;
        }
    }
}

/// <summary>
/// Lists each TimePeriod value from EnumValues, labelled by ToLocalizedString.
/// </summary>
public class TimePeriods : LocalizableEnumDataSource<TimePeriod>
{
    public TimePeriods() : base(
        new EnumValues<TimePeriod>()
            .Select(period => new Localizable<TimePeriod>(period, period.ToLocalizedString()))
            .ToArray())
    {
    }
}
