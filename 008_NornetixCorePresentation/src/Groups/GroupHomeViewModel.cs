/*
 * Builds the home menu of one group. Initialize stores the group and an optional set of supported
 * item ids, and the first OnStart runs Load. Load fetches the group's resources and, when they
 * contain a "StudyPlan" item, also fetches that plan's progress into a summary model. The
 * resources then fill MenuTree: an optional summary node comes first, then one expanded section
 * per category, whose list items carry navigation actions chosen by item id. On later starts the
 * summary is refreshed, and the menu is rebuilt only when InjectActiveTestItem reports a change. A
 * Forbidden response shows a message and navigates back instead of loading.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Comments;
using Nornetix.Core.Data.StudyPlans;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Comments;
using Nornetix.Core.Presentation.Evalmaster.FacultyDashboard;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByDateAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.ActivityByResidentAnalytics;
using Nornetix.Core.Presentation.Groups.AnalyticsSection.IndividualReportAnalytics;
using Nornetix.Core.Presentation.Menus;
using Nornetix.Core.Presentation.StudyPlans;
using Nornetix.CrossCutting.Data;

namespace Nornetix.Core.Presentation.Groups
{
    public class GroupHomeViewModel : ViewModel, IScreen, ITrackable, IHasInitializer<GroupHomeViewModel.Params>, ITitleProvider
    {
        public class Params
        {
            public ObjectLink? Group { get; set; }
            public System.Collections.Generic.IList<string>? SupportedItems { get; set; }
        }
        
        public const int HeaderNode = 1001;
        public const int ItemNode = 1002;
        /// <summary>
        /// Node type given to the study-plan summary node that FillTree places first in the tree.
        /// </summary>
        public const int StudyPlanOverview = 3;

        private readonly INavigationService navigation;
        /// <summary>
        /// Fixed at true and passed to every study-plan progress request and navigation parameter
        /// in this class.
        /// </summary>
        private readonly bool _isCustomStudyPlan = true;

        private ObjectLink? group;
        private GroupResources? _resources;
        /// <summary>
        /// Null when the caller passed no list; otherwise it is a de-duplicated copy. Either way it
        /// goes as-is to GetOrderedItems.
        /// </summary>
        private HashSet<string>? supportedItems;
        /// <summary>
        /// Set only when the loaded resources contain a "StudyPlan" item; otherwise FillTree adds
        /// no summary node.
        /// </summary>
        private ProgressOverviewModel? summary;

        public Tree MenuTree { get; } = new Tree();

        public GroupHomeViewModel(INavigationService navigation, IGroupsService service, IApiService api, IAlertPresenter alerts)
        {
            this.navigation = navigation;

            Load = new AsyncOperation(async ct =>
            {
                GroupResources resources;
                try
                {
                    // group is set by Initialize, so Initialize must run before Load executes.
                    resources = await service.LoadResources(group!.Id, ct);
                }
                catch(WellKnownServiceException e) when (e.StatusCode == System.Net.HttpStatusCode.Forbidden)
                {
                    // A message from the server takes precedence; the localized no-permission text
                    // is only the fallback.
                    var message = e.Error?.Message ??
                                  Localizer.Localize("Message_ContentNoPermission");
                    
                    // The alert is deferred through WhenBecomeActive, and navigation.Back is
                    // passed as the alert's callback.
                    WhenBecomeActive(() =>
                    {
                        alerts.ShowMessage(message, navigation.Back);
                    }, true);
                    
                    // Returning here leaves _resources null, so IsLoaded stays false and the next
                    // OnStart runs Load again.
                    return;
                }

                var studyPlan = resources.Items.FirstOrDefault(i => i.Id == "StudyPlan");
                if (studyPlan is not null)
                {
                    // The Id is read with hard casts here, whereas BuildStudyPlanMenuItems checks
                    // each step before using it.
                    var id = (string)studyPlan.Data!["Id"]!;
                    var progress = await api.StudyPlans.GetProgress(Tenant.Current.Id, id, _isCustomStudyPlan, ct);

                    // The summary is assigned before UpdateWithResources so that FillTree can put
                    // its node first on the initial build.
                    summary = new ProgressOverviewModel(api, Tenant.Current.Id, id, _isCustomStudyPlan);
                    summary.Update(progress);
                }

                UpdateWithResources(resources);
                // Raised after _resources has been assigned, because IsLoaded is computed from
                // that field.
                OnPropertyChanged(nameof(IsLoaded));
            });
        }

        public string Title { get; private set; }
        public IAsyncOperation Load { get; }
        public bool IsLoaded => _resources is not null;

        public void Initialize(object parameters)
        {
            Initialize((Params)parameters);
        }

        public void Initialize(Params parameters)
        {
            group = parameters.Group;
            supportedItems = parameters.SupportedItems == null ? null : new HashSet<string>(parameters.SupportedItems);

            // The group must be non-null, because its title is read at once.
            Title = group!.Title;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // The first start loads data; later starts only refresh the summary and, when needed,
            // the active-test entry.
            if (_resources is null)
            {
                Load.ExecuteIfNotRunning();
            }
            else
            {
                summary?.Refresh();
                if (InjectActiveTestItem())
                {
                    RefreshMenu();
                }
            }
        }

        private bool InjectActiveTestItem()
        {
            // Removes the active-test item when the session has no active test and inserts it
            // otherwise. It returns whatever that call returns, and OnStart uses this value to
            // decide whether to rebuild the menu.
            return App.Session.ActiveTest is null ? _resources!.RemoveActiveTest() : _resources!.InsertActiveTest();
        }

        private void UpdateWithResources(GroupResources resources)
        {
            _resources = resources;

            // The return value is ignored here because RefreshMenu follows unconditionally.
            InjectActiveTestItem();
            RefreshMenu();
        }

        private void RefreshMenu()
        {
            FillTree(MenuTree, _resources!);
            OnPropertyChanged(nameof(MenuTree));
        }

        private void FillTree(Node tree, GroupResources resources)
        {
            // The tree is cleared first so that every rebuild replaces the previous menu instead
            // of appending to it.
            tree.Children.Clear();

            if (summary is not null)
            {
                tree.Children.AddNode(new Node { NodeType = StudyPlanOverview, Data = summary });
            }
            
            // LINQ GroupBy keeps the order in which each CategoryId first appears. For example,
            // items in categories A, B, A produce section A with two items, followed by section B.
            var groups = resources.GetOrderedItems(supportedItems).GroupBy(x => x.CategoryId);
            foreach (var grouping in groups)
            {
                var children = grouping.SelectMany(resource => BuildMenuItems(resources, resource)).Select(item => item.AsNode());

                // First throws InvalidOperationException when no category has this id.
                var name = resources.Categories.First(x => x.Id == grouping.Key).Name;
                var node = new SectionHeader { Id = grouping.Key, Title = name }.AsNode();
                node.Expanded = true;
                node.Children.AddRange(children);
                tree.Children.AddNode(node);
            }
        }

        private IEnumerable<ListItem> BuildMenuItems(GroupResources resources, GroupResourceItem resource)
        {
            // A "StudyPlan" resource expands into up to three entries (Today, Calendar, List);
            // every other resource becomes exactly one entry.
            if (resource.Id == "StudyPlan")
            {
                foreach (var item in BuildStudyPlanMenuItems(resources, resource))
                {
                    yield return item;
                }
            }
            else
            {
                yield return new ListItem(resource.Name, GetActionByItemId(resource));
            }
        }

        private IEnumerable<ListItem> BuildStudyPlanMenuItems(GroupResources resources, GroupResourceItem resource)
        {
            // Each guard below yields no items at all: missing data, an Id that is not a non-empty
            // string, or a plan absent from StudyPlans.
            if (resource.Data is null)
            {
                yield break;
            }

            string? id = null;
            if (resource.Data.TryGetValue("Id", out var x))
            {
                id = x as string;
            }

            if (string.IsNullOrEmpty(id))
            {
                yield break;
            }

            if (!resources.StudyPlans.TryGetValue(id!, out var info))
            {
                yield break;
            }
                
            var link = new ObjectLink(info.Id, info.Title!);
                
            // For a plan that started 3 days ago with Duration 30, diff.Days is 3, so a Today
            // entry opens day index 3. A start date in the future gives a negative value, and Days
            // equal to Duration means the plan has ended; neither produces a Today entry.
            var diff = DateTime.Today - info.StartDate.Date;
            if (diff.Days >= 0 && diff.Days < info.Duration)
            {
                // The day index is captured when the menu is built, not when the entry is tapped.
                var dayIndex = diff.Days;
                yield return new ListItem("Today", () =>
                {
                    navigation.Push<StudyPlanDaysViewModel>(StudyPlanDaysViewModel.Parameters(link, dayIndex, 0, _isCustomStudyPlan));
                });
            }

            // Calendar and List are always offered once the plan is found; they differ only in
            // DisplayMode.
            yield return new ListItem("Calendar", () =>
            {
                navigation.Push<StudyPlanViewModel>(StudyPlanViewModel.Parameters(link, DisplayMode.Calendar, 0, _isCustomStudyPlan));
            });
                
            yield return new ListItem("List", () =>
            {
                navigation.Push<StudyPlanViewModel>(StudyPlanViewModel.Parameters(link, DisplayMode.List, 0, _isCustomStudyPlan));
            });
        }

        private Action GetActionByItemId(GroupResourceItem item)
        {
            // Maps a resource id to the action its menu entry runs. Ids with no case get an action
            // that does nothing. "Cases" and "MyCurriculumCases" open the same screen, as do
            // "Videos" and "MyCurriculumVideos".
            switch (item.Id)
            {
                case "Todo": return () => navigation.ShowGroupMemberTodoList(group!);
                case "ActiveTest": return () => navigation.ShowActiveTest();
                case "Testmaster": return () => navigation.ShowGroupMemberTestmaster(group!);
                case "Skillmaster": return () => navigation.ShowSkillmasterSpecialitiesList(group!);
                case "Evalmaster": return () => navigation.ShowEvalmaster(group!);
                case "EvalmasterF": return () => navigation.Push<FacultyDashboardViewModel>(group!);
                case "StudyPlanCore":
                {
                    // When Data is null, or Id is missing or empty, the entry gets a no-op action.
                    var id = item.Data?["Id"] as string;
                    if (!string.IsNullOrEmpty(id))
                    {
                        return () => navigation.ShowStudyPlan(new ObjectLink(id!, "Curriculum"), Convert.ToInt32(group!.Id));
                    }
                    return () => { };
                }
                // The object initializer sits inside the lambda, so Href and ReadOnly are read
                // from Data when the entry is tapped, not when the menu is built.
                case "Announcements": return () => navigation.Push<CommentThreadViewModel>(new CommentThreadViewModel.Parameters
                {
                    Title = item.Name,
                    Url = new Uri((string)item.Data!["Href"]!),
                    Target = new ContentLink
                    {
                        Id = group!.Id,
                        Type = ItemType.Group
                    },
                    ReadOnly = Convert.ToBoolean(item.Data["ReadOnly"]!)
                });
                case "Cases": return () => navigation.ShowGroupCases(group!);
                case "Videos": return () => navigation.ShowGroupVideos(group!);
                case "MyCurriculumCases": return () => navigation.ShowGroupCases(group!);
                case "MyCurriculumVideos": return () => navigation.ShowGroupVideos(group!);
                case "DailyGoalsReport": return () => navigation.Push<DailyGoalsCombinedStatisticsViewModel>(group!);
                case "ActivityByDateReport": return () => navigation.Push<ActivityByDateStatisticsViewModel>(group!);
                case "ActivityByResidentReport": return () => navigation.Push<ActivityByResidentStatisticsViewModel>(group!);
                case "IndividualReports": return () => navigation.Push<IndividualReportsViewModel>(group!);
                default: return () => { };
            }
        }

        public Screen GetScreenInfo()
        {
            return new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.GroupHome };
        }

        /// <summary>
        /// Copies the configured supported ids into a new list. When the configuration has none,
        /// SupportedItems stays null and the menu is not restricted.
        /// </summary>
        public static Params GetParameters(ObjectLink group)
        {
            return new Params
            {
                Group = group,
                SupportedItems = Configuration.SupportedGroupResources?.ToList()
            };
        }
    }
}
