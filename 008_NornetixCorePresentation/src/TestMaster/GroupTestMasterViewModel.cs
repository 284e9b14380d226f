/*
 * Backs a group's test master screen for the current user. Initialize stores the group link, which
 * LoadTestSuite and LoadQuestionsSummary then need for their service calls. TestSuite returns
 * either the suite as loaded or, when the session-wide hide-completed setting is on, a cached copy
 * without completed tests. RunOrView turns a test code into a navigation item and pushes it, or
 * handles the error, once the screen is active.
 */
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Base;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.TestMaster;

using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Reactive.Threading.Tasks;
using static Nornetix.Core.BusinessLogic.App;
using BusinessLogic.TestMaster;
using Data.Common;
using Groups;
using Infrastructure.Analytics;
using Infrastructure.Localization;
using Infrastructure.Resources;
using QBank;

public class GroupTestMasterViewModel : ViewModel, IScreen, ITrackable, IHasInitializer
{
    private readonly BusinessLogic.TestMaster.IGroupTestMasterService _groupTestMasterService;
    private readonly BusinessLogic.Groups.IGroupsService _groupsService;
    private readonly INavigationService _navigation;

    /// <summary>
    /// The suite as loaded; both views returned by TestSuite are built from it.
    /// </summary>
    private TestSuite _pureTestSuite;
    /// <summary>
    /// Filtered copy, built on first read while hiding is on; the setter clears it so it never
    /// outlives its source suite.
    /// </summary>
    private TestSuite _completedTestsSkippedTestSuite;

    /// <summary>
    /// With no group set this yields a leading space before the localized word.
    /// </summary>
    public string Title => (PassGroup?.Title ?? string.Empty) + " " + Localizer.Localize("TestMaster");

    /// <summary>
    /// Kept in the session, not in this object, so the choice is shared beyond this view model.
    /// Toggling it needs no cache reset, because the filtered copy still matches the current source
    /// suite.
    /// </summary>
    public bool HideCompletedTests
    {
        get => Session.TestMasterHideCompletedTests;
        set => Session.TestMasterHideCompletedTests = value;
    }

    public TestSuite TestSuite
    {
        get
        {
            if (_pureTestSuite == null)
                return null;

            if (!HideCompletedTests)
                return _pureTestSuite;

            // The filtered suite is built once and cached until a new suite is assigned.
            return _completedTestsSkippedTestSuite ?? (_completedTestsSkippedTestSuite = RemoveCompletedTests(_pureTestSuite));
        }
        set
        {
            _pureTestSuite = value;
            _completedTestsSkippedTestSuite = null;
        }
    }

    /// <summary>
    /// Every set is kept with its exam type, even when all of its tests are completed, so a set can
    /// end up with no tests; group and member ids are carried over.
    /// </summary>
    private TestSuite RemoveCompletedTests(TestSuite testSuite)
    {
        var newSets = testSuite.Sets
            .Select(set => new TestSet(set.ExamType, set.Tests.Where(t => !t.IsCompleted)))
            .ToList();

        return new TestSuite(testSuite.GroupId, testSuite.MemberId, newSets);
    }

    public QuestionsSummary QuestionsSummary { get; private set; }

    public ObjectLink PassGroup { get; private set; }

    public GroupTestMasterViewModel(
        BusinessLogic.TestMaster.IGroupTestMasterService groupTestMasterService,
        BusinessLogic.Groups.IGroupsService groupsService,
        INavigationService navigation)
    {
        _groupTestMasterService = groupTestMasterService;
        _groupsService = groupsService;
        _navigation = navigation;
    }

    public void Initialize(object parameters)
    {
        // Throws InvalidCastException if parameters is not an ObjectLink.
        Initialize((ObjectLink) parameters);
    }

    public void Initialize(ObjectLink group)
    {
        PassGroup = group;
    }

    /// <summary>
    /// Initialize must run first, since PassGroup.Id is read here; assigning through the property
    /// also drops any stale filtered copy.
    /// </summary>
    public async Task LoadTestSuite()
    {
        var memberId = Session.GetCurrentUser(true).Id;

        TestSuite = await _groupTestMasterService.LoadTestSuite(PassGroup.Id, memberId);
    }

    public async Task LoadQuestionsSummary(KnowledgeCalculationType knowledgeCalculationType)
    {
        var memberId = Session.GetCurrentUser(true).Id;

        QuestionsSummary = await _groupTestMasterService.LoadQuestionsSummary(PassGroup.Id, memberId, knowledgeCalculationType);
    }

    /// <summary>
    /// Returns true only when properties were loaded and carry a TCL value; a null result gives
    /// false. The ids come from the caller, not from PassGroup.
    /// </summary>
    public async Task<bool> CheckIsTclAvailable(string groupId, string userId)
    {
        var timeout = _groupsService.LoadUserPropertiesInGroup(groupId, userId);
        var userProperties = await timeout;

        return userProperties?.TCL != null;
    }
    
    /// <summary>
    /// The returned task completes when resolution finishes, on success or error, through Finally.
    /// The push or the error handling goes through WhenBecomeActive with runOnce, so it is tied to
    /// the screen being active rather than to that task.
    /// </summary>
    public Task RunOrView(string testcode)
    {
        var tcs = new TaskCompletionSource<object>();

        TestRunOrView
            .Resolve(testcode)
            .ToObservable()
            .ObserveOn(Schedulers.UI)
            .Finally(() => tcs.SetResult(null))
            .Subscribe(
                navItem =>
                {
                    WhenBecomeActive(() =>
                    {
                        _navigation.Push(navItem);
                    }, runOnce: true);
                },
                error =>
                {
                    WhenBecomeActive(() =>
                    {
                        ExceptionHandler.Handle(error);
                    }, runOnce: true);
                });

        return tcs.Task;
    }

    public Screen GetScreenInfo()
    {
        return new Screen {Name = Analytics.PassPassTestMaster};
    }
}
