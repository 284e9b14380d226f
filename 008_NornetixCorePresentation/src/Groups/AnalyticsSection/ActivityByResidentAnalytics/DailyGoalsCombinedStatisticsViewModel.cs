/*
 * Builds the daily goals analytics screen, which holds a units report and a time report side by
 * side and lets the user choose the period and day offset that both of them show. The constructor
 * creates the three select fields first. It then hands the same ReportFor and Periods instances to
 * both reports, so one choice in either field reaches both. Initialize must be called with an
 * ObjectLink before the reports have a group to load, and it also fetches the page title for that
 * group.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data;
using Nornetix.Core.Data.ActivityStatistics;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.SymeraAIAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.DailyGoalsAnalytics;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.ProfileInfo.ActivityCharts;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.Core.Infrastructure.Analytics;
using Resources = Nornetix.Core.Infrastructure.Resources;
using Dimension = Nornetix.Core.Presentation.ProfileInfo.ActivityCharts.Dimension;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics
{
  public class DailyGoalsCombinedStatisticsViewModel
    : ReactiveViewModel,
      IHasInitializer<ObjectLink>,
      ITitleProvider,
      ITrackable
  {
    private readonly PassTitleFromApiViewModel passTitle;

    public DailyGoalsCombinedStatisticsViewModel(
      IApiService api,
      ITenantProvider tenant,
      IDateTime now,
      INavigationService navigation,
      IBackgroundNotification backgroundNotification,
      IMainThread mainThread
    )
    {
      passTitle = new PassTitleFromApiViewModel(api, tenant);

      // The default selection is the item whose value is 1; First throws if the data source has no
      // such item.
      ReportFor = new SelectFieldViewModel<Localizable<int>>(
        x => x.Items.First(i => i.Value == 1)
      )
      {
        Title = "Report for:",
        DataSource = new DayOffsetsDataSource(now),  
      };

      // Prefers Units as the default and falls back to the first item when Units is missing.
      Dimensions = new SelectFieldViewModel<Localizable<Dimension>>(
        dataSource =>
          dataSource.Items.FirstOrDefault(x => x.Value == Dimension.Units)
          ?? dataSource.Items.First()
      )
      {
        DataSource = new Dimensions(
          new[]
          {
            Dimension.Units,
            Dimension.Time
          }
        ),  
      };

      Periods = new SelectFieldViewModel<Localizable<TimePeriod>>(
        ds => ds.Items.First(x => x.Value == TimePeriod.Month)
      ) { DataSource = new TimePeriods() };

      // The day-offset picker is shown only while Month is selected. DistinctUntilChanged skips
      // repeats of the same period, and the subscription lives as long as Scope.
      Periods
        .Value.DistinctUntilChanged()
        .Subscribe(v => ReportFor.CurrentVisible = v.Value == TimePeriod.Month)
        .InScopeOf(Scope);

      UnitsReport = new DailyGoalsStatisticsViewModel(
        tenant,
        api,
        backgroundNotification,
        now,
        mainThread,
        navigation,
        ReportFor,
        Periods
      );

      TimeReport = new SymeraAIStatisticsViewModel(
        tenant,
        api,
        now,
        backgroundNotification,
        mainThread,
        navigation,
        ReportFor,
        Periods
      );
    }

    public string Title => "Daily Goals";

    public IPassTitleViewModel PassTitle => passTitle;
    

    public SelectFieldViewModel<Localizable<int>> ReportFor { get; }

    public SelectFieldViewModel<Localizable<Dimension>> Dimensions { get; }

    public DailyGoalsStatisticsViewModel UnitsReport { get; }

    public SymeraAIStatisticsViewModel TimeReport { get; }

    public SelectFieldViewModel<Localizable<TimePeriod>> Periods { get; set; }

    public void Initialize(ObjectLink parameters)
    {
      // Both reports get the same link, so they describe the same group.
      UnitsReport.Initialize(parameters);
      TimeReport.Initialize(parameters);
      // The link's Id is a string; it goes through IntFromString with 0 as the second argument
      // before the title is requested.
      passTitle.Set(new IntFromString(parameters.Id, 0).Int);
    }

    public void Initialize(object parameters)
    {
      // The cast throws InvalidCastException for any argument that is not an ObjectLink.
      Initialize((ObjectLink)parameters);
    }

    public Screen GetScreenInfo()
    {
      return new Screen(Resources.Analytics.PassAnalyzeDailyGoals);
    }
  }
}
