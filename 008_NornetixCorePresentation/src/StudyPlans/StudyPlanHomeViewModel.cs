/*
 * Home screen for a study plan. Initialize stores the plan. The first start loads progress and
 * plan info, builds a ProgressOverviewModel and fills MenuTree. Later starts refresh that summary
 * and rebuild the menu. The menu tree holds an optional progress overview node and an expanded
 * "Activities" section with Calendar and List entries, plus a Today entry when the current date
 * falls within the plan's duration.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Menus;
using System;
using System.Reactive.Threading.Tasks;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.StudyPlans;
using System.Collections.Generic;

namespace Nornetix.Core.Presentation.StudyPlans;

public class StudyPlanHomeViewModel : ViewModel, IScreen, ITrackable, IHasInitializer<StudyPlanHomeViewModel.Parameters>, ITitleProvider
{
    private readonly INavigationService _navigationService = null;
    private ObjectLink _plan = null;
    private ProgressOverviewModel _summary = null;
    private bool _loaded = false;
    /// <summary>
    /// Always true, so every request and every navigation from this screen treats the plan as
    /// customized.
    /// </summary>
    private readonly bool _isCustomStudyPlan = true;
    private UserStudyPlanInfo _studyPlanInfo;
    private int _passGroupId = 0;

    public const int HeaderNode = 1001;
    public const int ItemNode = 1002;
    /// <summary>
    /// NodeType given to the progress overview node in MenuTree.
    /// </summary>
    public const int StudyPlanOverview = 3;

    public string Title => _plan?.Title;

    public Tree MenuTree { get; } = new();

    public IAsyncOperation Load { get; }

    public StudyPlanHomeViewModel(INavigationService navigation, IApiService api)
    {
        _navigationService = navigation;
        // Both requests run one after the other. _loaded is set only after both succeed, so a
        // failed load leaves it false and the next OnStart tries again.
        Load = new AsyncOperation(async ct =>
        {
            if (_loaded)
            {
                return;
            }

            var studyPlanProgressData = await api.StudyPlans.GetProgress(Tenant.Current.Id, _plan.Id, _isCustomStudyPlan, ct);

            var stadyPlanData = await api.StudyPlans.GetInfo(Tenant.Current.Id, _plan.Id, ct);
            // The summary keeps its own API reference so later OnStart calls can refresh it
            // without going through Load.
            _summary =  new ProgressOverviewModel(api, Tenant.Current.Id, _plan.Id, _isCustomStudyPlan);
            _summary.Update(studyPlanProgressData);
            Update(stadyPlanData);
            _loaded = true;
        });
    }

    public Screen GetScreenInfo()
    {
        return new Screen { Name = Infrastructure.Resources.Analytics.StudyPlanCore };
    }

    public void Initialize(object parameters)
    {
        Initialize((StudyPlanHomeViewModel.Parameters)parameters);
    }

    public void Initialize(StudyPlanHomeViewModel.Parameters info)
    {
        _plan = info.Plan;
        _passGroupId = info.GroupId;
    }

    protected override void OnStart()
    {
        base.OnStart();

        if (!_loaded)
        {
            Load.ExecuteIfNotRunning(false);
        }
        else
        {
            // Rebuilding the menu again re-evaluates Today, so the Today entry can appear or
            // disappear between visits.
            _summary?.Refresh();
            RefreshMenu();
        }
    }

    private void Update(UserStudyPlanInfo stadyPlanData)
    {
        _studyPlanInfo = stadyPlanData;
        RefreshMenu();
    }

    private void RefreshMenu()
    {
        FillTree(MenuTree);
        OnPropertyChanged(nameof(MenuTree));
    }

    /// <summary>
    /// Clears and refills the tree in place, so MenuTree keeps the same instance and the overview
    /// node stays first.
    /// </summary>
    private void FillTree(Node tree)
    {
        tree.Children.Clear();
        if (_summary != null)
        {
            tree.Children.Add(new Node()
            {
                NodeType = StudyPlanOverview,
                Data = _summary
            });
        }
        
        var header = new SectionHeader { Title = "Activities" }.AsNode();
        header.Expanded = true;
        var items = BuildMenuItems();
        header.Children.AddRange(items);
        tree.Children.Add(header);
    }

    private IEnumerable<Node> BuildMenuItems()
    {
        var items = new List<Node>
        {
            new ListItem("Calendar", () => _navigationService.Push<StudyPlanViewModel>(StudyPlanViewModel.Parameters(_plan, DisplayMode.Calendar, _passGroupId, _isCustomStudyPlan))).AsNode(),
            new ListItem("List", () => _navigationService.Push<StudyPlanViewModel>(StudyPlanViewModel.Parameters(_plan, DisplayMode.List, _passGroupId, _isCustomStudyPlan))).AsNode(),
        };
        
        // Compares dates only. For a start three days ago and a 10-day duration, diff is 3, so
        // Today opens day index 3. Before the start date, or from day 10 on, no Today entry is
        // added.
        var diff = DateTime.Today - _studyPlanInfo.StartDate.Date;
        if (diff.Days >= 0 && diff.Days < _studyPlanInfo.Duration)
        {
            // Copied to a local so the navigation callback keeps the day computed when the menu
            // was built.
            var dayIndex = diff.Days;
            items.Insert(0, new ListItem("Today", () => _navigationService.Push<StudyPlanDaysViewModel>(StudyPlanDaysViewModel.Parameters(_plan, dayIndex, _passGroupId, _isCustomStudyPlan))).AsNode());
        }
        
        return items;
    }

    public class Parameters
    {
        public ObjectLink Plan { get; set; }
        public int GroupId { get; set; }
    }
}
