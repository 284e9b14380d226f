/*
 * Keeps the five kinds of reply attachments (images, videos, evidence, polls and cases) in
 * separate editable collections and opens the screens that add them. Each Add method pushes a
 * screen whose callback builds an item view model; the item is handed its own collection so it can
 * remove itself later. One subscription over all five collections' change streams recomputes the
 * Any flag. All flattens every item into one upload list. ClearAttachments empties everything,
 * while RemoveFailedAttachments drops only items whose State is Error.
 */
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Poll;
using Nornetix.Core.Presentation.Cases.PostNewCase.ApiAdapters;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Cases;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply;

public class AttachmentsEditorViewModel
{
    private readonly INavigationService navigationService;
    private readonly IAlertPresenter alertPresenter;
    private readonly CompositeDisposable subscription;
    private readonly ISearchService searchService;
    private readonly IEvidenceService evidenceService;
    private readonly IMainThread mainThread;
    private readonly EditableCollection<AttacheableImageViewModel> images = new();
    /// <summary>
    /// Resolved through the ObjectFactory locator when the instance is created, rather than
    /// injected through the constructor.
    /// </summary>
    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
    private readonly EditableCollection<AttacheableCaseViewModel> cases = new();
    private readonly EditableCollection<AttacheableEvidenceViewModel> evidences = new();
    private readonly EditableCollection<VideoFromReferenceViewModel> videos = new();
    private readonly EditableCollection<AttacheablePollDetailsViewModel> polls = new();

    public IDateTime Now { get; set; } = new UtcNow();

    /// <summary>
    /// Starts false because every collection starts empty. As a BehaviorSubject it gives new
    /// subscribers the current flag at once.
    /// </summary>
    public BehaviorSubject<bool> Any { get; } = new(false);

    public AttachmentsEditorViewModel(
        INavigationService navigationService, IAlertPresenter alertPresenter, CompositeDisposable subscription, 
        ISearchService searchService, IEvidenceService evidenceService, IMainThread mainThread)
    {
        this.navigationService = navigationService;
        this.alertPresenter = alertPresenter;
        this.subscription = subscription;
        this.searchService = searchService;
        this.evidenceService = evidenceService;
        this.mainThread = mainThread;

        // Listens to change notifications from the image collection together with the other four.
        // Its lifetime is tied to the shared CompositeDisposable, so disposing that stops the
        // updates.
        images.ObserveChanged()
            .ForEachOf(
                Evidences.ObserveChanged(),
                Videos.ObserveChanged(),
                Polls.ObserveChanged(),
                Cases.ObserveChanged())
            .Subscribe(_ => 
            {
                // Example: with one poll and nothing else, Polls.Any() is true, so true is
                // emitted; after that poll is removed, false is emitted.
                Any.OnNext(Images.Any() || Evidences.Any() || Videos.Any() || Polls.Any() || Cases.Any());
                logger.Debug($"Has attachments: {Any.Value}.");
            })
            .InScopeOf(subscription);

        AddImageButton = new ButtonViewModel(AddImages);
        AddVideoButton = new ButtonViewModel(AddVideos);
        AddPollButton = new ButtonViewModel(AddPolls);
        // This button gets no action; evidence is added through AttachEvidence(id) instead.
        AddEvidenceButton = new ButtonViewModel();
        AddCaseButton = new ButtonViewModel(AddCase);
    }
    
    /// <summary>
    /// ToArray materialises the items on every read, so callers get a snapshot that does not
    /// include items added later. The order is images, videos, evidence, polls, cases.
    /// </summary>
    public IEnumerable<IUploadable> All =>
        new CompositeEnumerable<IUploadable>()
            .Add(Images)
            .Add(Videos)
            .Add(Evidences)
            .Add(Polls)
            .Add(Cases)
            .ToArray();

    public IReactiveEnumerable<AttacheableEvidenceViewModel> Evidences => evidences;

    public IReactiveEnumerable<VideoFromReferenceViewModel> Videos => videos;

    public IReactiveEnumerable<AttacheableImageViewModel> Images => images;
    
    public IReactiveEnumerable<AttacheablePollDetailsViewModel> Polls => polls;
    
    public IReactiveEnumerable<AttacheableCaseViewModel> Cases => cases;

    public ButtonViewModel AddImageButton { get; }

    public ButtonViewModel AddVideoButton { get; }

    public ButtonViewModel AddPollButton { get; }

    public ButtonViewModel AddEvidenceButton { get; }

    public ButtonViewModel AddCaseButton { get; }

    /// <summary>
    /// Display order differs from All: evidence, poll, video, image, then case.
    /// </summary>
    public IEnumerable<ButtonViewModel> Buttons
    {
        get
        {
            yield return AddEvidenceButton;
            yield return AddPollButton;
            yield return AddVideoButton;
            yield return AddImageButton;
            yield return AddCaseButton;
        }
    }
    
    /// <summary>
    /// The video screen can return one reference or several. Both callbacks pass the videos
    /// collection as each item's parent, so its Remove works.
    /// </summary>
    public void AddVideos()
    {
        navigationService
            .Push<AddVideoViewModel>(new AddVideoViewModel.Parameters
            {
                Callback = reference => videos.Add(new VideoFromReferenceViewModel(reference, 
                    this.subscription, this.videos, alertPresenter)),
                SelectManyCallback = references => videos.AddRange(references.Select(reference => new VideoFromReferenceViewModel(reference, 
                    this.subscription, this.videos, alertPresenter)).ToArray()),
            });
    }
    
    /// <summary>
    /// Only a single-image callback is supplied; each image picked creates one attachment item.
    /// </summary>
    public void AddImages()
    {
        navigationService
            .Push<AddImageViewModel>(new AddImageViewModel.Parameters
            {
                Callback = image =>
                {
                    logger.Debug($"Image attachment added.");
                    images.Add(new AttacheableImageViewModel(subscription, navigationService, image, images, alertPresenter));
                }
            });
    }
    
    public void AddPolls()
    {
        navigationService
            .Push<AddPollViewModel>(new AddPollViewModel.Parameters
            {
                Callback = poll =>
                {
                    logger.Debug($"Poll attachment added.");
                    polls.Add(new AttacheablePollDetailsViewModel(
                        new PollDetailsViewModel(subscription, poll, searchService, mainThread), 
                        polls, alertPresenter));
                }
            });
    }

    /// <summary>
    /// The same id is both the item's PubmedId and the key that ApiAttachingEvidence uses with
    /// evidenceService to load it.
    /// </summary>
    public void AttachEvidence(int id)
    {
        evidences.Add(new AttacheableEvidenceViewModel(id, new PostingEvidence(new ApiAttachingEvidence(id, evidenceService), id, new PostingOptionSummary()), evidences, alertPresenter));
    }
    
    /// <summary>
    /// Run by AddCaseButton; like AddVideos, it accepts one case or several.
    /// </summary>
    private void AddCase()
    {
        navigationService.Push<AddCaseViewModel>(new AddCaseViewModel.Parameters
        {
            Callback = reference =>
            {
                logger.Debug($"Attempt to add case with id [{reference.Code}]");
                cases.Add(new AttacheableCaseViewModel(reference, cases, alertPresenter));
            },
            SelectManyCallback = references => cases.AddRange(references
                .Select(reference => 
                    new AttacheableCaseViewModel(reference, cases, alertPresenter))
                .ToArray())
        });   
    }

    /// <summary>
    /// Drops every item whatever its upload state, unlike RemoveFailedAttachments.
    /// </summary>
    public void ClearAttachments()
    {
        images.Clear();
        videos.Clear();
        evidences.Clear();
        polls.Clear();
        cases.Clear();
    }
    
    public void RemoveFailedAttachments()
    {
        // Only items whose current State is Error are removed; Idle items and those in other
        // states stay.
        foreach (var imageViewModel in images.Where(x => x.State.GetOrDefault() == UploadingState.Error))
        {
            images.Remove(imageViewModel);
        }
        
        foreach (var evidenceViewModel in evidences.Where(x => x.State.GetOrDefault() == UploadingState.Error))
        {
            evidences.Remove(evidenceViewModel);
        }
        
        foreach (var videoViewModel in videos.Where(x => x.State.GetOrDefault() == UploadingState.Error))
        {
            videos.Remove(videoViewModel);
        }
        
        foreach (var pollViewModel in polls.Where(x => x.State.GetOrDefault() == UploadingState.Error))
        {
            polls.Remove(pollViewModel);
        }
        
        foreach (var caseViewModel in cases.Where(x => x.State.GetOrDefault() == UploadingState.Error))
        {
            cases.Remove(caseViewModel);
        }
    }
}
