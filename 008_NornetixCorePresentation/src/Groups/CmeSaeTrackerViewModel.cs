/*
 * Shows the tracker for one program. Initialize stores a group id and hands the base class a load
 * operation, which fetches the program's CmeInfo and rebuilds a paged collection of its tests.
 * Most bound properties read straight from that cached info, so they fall back to false, zero or
 * null until the first load ends. The view model registers with the messenger on startup and
 * unregisters on destroy. It reloads when a matching test or survey submission message arrives, or
 * when the screen resumes after a test's details were opened.
 */
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Cases;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.QBank;
using Nornetix.Core.Presentation.QBank.TestExecution;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Toolkit.Mvvm.Messaging;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.CrossCutting;
using Newtonsoft.Json;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.CrossCutting.Logging;
using AnalyticScreens = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.Groups;

public class CmeSaeTrackerViewModel : TrackerViewModel, IHasInitializer<int>, IRecipient<TestRunViewModel.TestSubmitMessage>, IRecipient<CmeSurveyViewModel.SubmitMessage>
{
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    private ICmeService _cmeService;
    private readonly IMessenger _messenger;
    private readonly INavigationService _navigation;
    private int _groupId;
    private InfiniteCollectionEx<TestItem> _collection;
    private bool _refreshOnResumeRequired;

    public CmeSaeTrackerViewModel(ICmeService cmeService, IMessenger messenger, INavigationService navigation)
    {
        _cmeService = cmeService;
        _messenger = messenger;
        _navigation = navigation;
    }

    /// <summary>
    /// Load and the page fetcher assign only CmeInfo values to _groupInfo, and this cast relies on
    /// that.
    /// </summary>
    private CmeInfo GroupInfo => (CmeInfo)_groupInfo;

    public int TestsCount => GroupInfo?.TestCount ?? 0;

    public override VideoContent IntroVideo => GroupInfo?.IntroVideo;

    public override IValueContainer<int?> Total => _collection?.Total;

    public IDynamicCollection<TestItem> TestItems => _collection?.Items;

    public override IAsyncOperation LoadMore => _collection?.LoadMore;

    public override IAsyncOperation Refresh => _collection?.Refresh;

    public override bool HasMoreItems => _collection?.HasMore ?? false;

    /// <summary>
    /// Subscribing needs a loaded collection. Each load replaces the collection, so a handler stays
    /// on the collection it was added to.
    /// </summary>
    public override event EventHandler EndReached
    {
        add => _collection.EndReached += value;
        remove => _collection.EndReached -= value;
    }

    /// <summary>
    /// Finished counts as started, so Completed and the started state stay true after the program
    /// ends.
    /// </summary>
    public override bool ProgramStarted => GroupInfo?.State == CmePoclProgramState.Started || GroupInfo?.State == CmePoclProgramState.Finished;

    public override bool ProgramFinished => GroupInfo?.State == CmePoclProgramState.Finished;

    public override bool Completed => ProgramStarted && (GroupInfo?.IsFull ?? false);

    public override bool WaitingSurvey => HasSurvey && (GroupInfo?.WaitingSurvey ?? false);

    public override int? SurveyId => GroupInfo?.SurveyId;

    public override bool HaveCertificate => GroupInfo?.HaveCertificate ?? false;

    public override string CertificateDownloadUrl => GroupInfo?.CertificateDownloadUrl;

    public string Logo => ((GroupShortInfo)GroupInfo)?.GroupLogoUrl;

    public bool HasSurvey => GroupInfo?.HaveSurvey ?? false;

    public double? CmeCredits => GroupInfo?.Credits;

    public double? SaeCredits => GroupInfo?.SaeCredits;

    private async Task Load(CancellationToken ct)
    {
        _groupInfo = await _cmeService.GetById(_groupId, 0, ct);
        // InitItems runs after every load, so each refresh builds a new collection around the
        // newly fetched info.
        InitItems();
    }

    private void InitItems()
    {
        if (_groupInfo == null)
        {
            return;
        }

        // Captured by the fetcher. The first page reuses the info Load just fetched, and every
        // later request fetches the info again and stores it back in _groupInfo.
        var refreshOnNext = false;
        _collection = InfiniteCollection.PagedEx<TestItem>(async (options, ct) =>
        {
            CmeInfo info;
            if (refreshOnNext)
            {
                info = await _cmeService.GetById(_groupId, 0, ct);
                _groupInfo = info;
            }
            else
            {
                info = (CmeInfo)_groupInfo;
                refreshOnNext = true;
            }

            // All tests come back in one result with Skip 0 and Total equal to the test count,
            // regardless of the page size of 10 passed below. For example, 7 tests give Total 7
            // and the full list.
            return new TakeResult<TestItem>()
            {
                Skip = 0,
                Take = -1,
                Total = info.Tests.Count,
                Items = info.Tests,
            };
        }, 10, true);
    }

    public override Screen GetScreenInfo()
    {
        return new Screen { Name = AnalyticScreens.CmeTracker };
    }

    public void Initialize(int groupId)
    {
        logger.Debug($"Init with group id [{groupId}].");
        _groupId = groupId;
        Init(AsyncOperation.Create(ct => Load(ct)));
    }

    public void Initialize(object parameters)
    {
        Initialize((int)parameters);
    }

    public void ShowTestDetails(TestItem test)
    {
        // Marks the tracker stale so that OnResume reloads it when this screen comes back.
        _refreshOnResumeRequired = true;
        _navigation.Push<CmeSaeExamDetailsModel>(test);
    }

    public void OpenSurvey()
    {
        // The survey opens only while the program is waiting for one and has a survey id.
        if (!WaitingSurvey || SurveyId == null) return;
        _navigation.ShowSaeSurvey(SurveyId.Value);
    }

    public void ShowCertificate()
    {
        if (!HaveCertificate) return;
        _navigation.OpenPdfLink(CertificateDownloadUrl);
    }

    protected override void OnStartup()
    {
        base.OnStartup();
        _messenger.RegisterAll(this);
    }

    protected override void OnDestroy()
    {
        _messenger.UnregisterAll(this);
        base.OnDestroy();
    }

    protected override void OnResume()
    {
        if(_refreshOnResumeRequired) RunRefresh();
        base.OnResume();
    }

    void IRecipient<TestRunViewModel.TestSubmitMessage>.Receive(TestRunViewModel.TestSubmitMessage message)
    {
        logger.Debug($"Exam passed {message.TestCode}");
        // Only the submission of a test in the loaded list triggers a reload. The check is false
        // while no collection exists yet.
        if (_collection?.Items.Any(t => t.TestCode == message.TestCode) ?? false)
        {
            RunRefresh();
        }
    }

    void IRecipient<CmeSurveyViewModel.SubmitMessage>.Receive(CmeSurveyViewModel.SubmitMessage message)
    {
        logger.Debug($"Survey submitted {message.SurveyId}, original {SurveyId ?? -100}");
        // CmeSurveyViewModel sends the id it was initialized with. When SurveyId is null, the
        // comparison is false and nothing reloads.
        if (message.SurveyId == SurveyId)
        {
            RunRefresh();
        }
    }

    private void RunRefresh()
    {
        // Skips the request while a load is already running, so bursts of messages and resumes
        // cause one reload at a time.
        if (!Loading)
        {
            Load();
        }
    }
}
