/*
 * Holds the attachments being gathered for a chat reply in five editable collections (images,
 * videos, evidences, polls and cases) and exposes buttons that open the picker screens for them.
 * Each Add method pushes a screen through the navigation service with a callback. When that screen
 * hands back one or more items, they are wrapped in attachment view models that share this class's
 * alert presenter and are given the collection they belong to. Changes to the collections feed the
 * Any subject, so the UI can tell whether anything is attached. All gives a snapshot of every
 * attachment as an IUploadable for sending, and RemoveFailedAttachments and ClearAttachments prune
 * the lists afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.BusinessLogic.Evidence;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.ApiAdapters;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Poll;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.Core.Presentation.Messages.Chat.Reply.Cases;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Exceptions;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply
{
    public class MessageAttachmentsViewModel
    {
        private readonly INavigationService navigationService;
        private readonly IAlertPresenter alertPresenter;
        /// <summary>
        /// Scope supplied by the owner. The change subscription below is placed in it through
        /// InScopeOf, and the same instance is passed on to each video, image and poll view model.
        /// </summary>
        private readonly CompositeDisposable subscription;
        private readonly ISearchService searchService;
        private readonly IEvidenceService evidenceService;
        private readonly EditableCollection<AttacheableImageViewModel> images = new();

        /// <summary>
        /// The logger is resolved from the global ObjectFactory rather than injected like the other
        /// services.
        /// </summary>
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
        private readonly EditableCollection<AttacheableCaseViewModel> cases = new();
        private readonly EditableCollection<AttacheableEvidenceViewModel> evidences = new();
        private readonly EditableCollection<VideoFromReferenceViewModel> videos = new();
        private readonly EditableCollection<AttacheablePollDetailsViewModel> polls = new();

        /// <summary>
        /// Clock that defaults to UTC; the public setter lets another IDateTime be substituted.
        /// </summary>
        public IDateTime Now { get; set; } = new UtcNow();

        /// <summary>
        /// Starts false and is pushed a fresh value after every collection change; being a
        /// BehaviorSubject, a new subscriber receives the current value at once.
        /// </summary>
        public BehaviorSubject<bool> Any { get; } = new BehaviorSubject<bool>(false);

        public MessageAttachmentsViewModel(
            INavigationService navigationService,
            IAlertPresenter alertPresenter,
            CompositeDisposable subscription,
            ISearchService searchService,
            IEvidenceService evidenceService)
        {
            this.navigationService = navigationService;
            this.alertPresenter = alertPresenter;
            this.subscription = subscription;
            this.searchService = searchService;
            this.evidenceService = evidenceService;

            // Whenever the observable built from the five change streams emits, this recomputes
            // whether at least one collection is non-empty. For example, removing the last image
            // while a poll remains still yields true.
            Extensions.ObservableExtensions.ForEachOf(images.ObserveChanged(),
                    Evidences.ObserveChanged(), Videos.ObserveChanged(), Polls.ObserveChanged(), Cases.ObserveChanged())
                .Subscribe(_ =>
                    {
                        Any.OnNext(Images.Any() || Evidences.Any() || Videos.Any() || Polls.Any() || Cases.Any());

                        logger.Debug($"Has attachments: {Any.Value}.");
                    })
                .InScopeOf(subscription);

            // Each button invokes its Add method. AddCase is private, so its button is the only
            // way to reach it from outside.
            AddImageButton = new ButtonViewModel(AddImages);
            AddVideoButton = new ButtonViewModel(AddVideos);
            AddPollButton = new ButtonViewModel(AddPolls);
            AddEvidenceButton = new ButtonViewModel();
            AddCaseButton = new ButtonViewModel(AddCase);
        }

        /// <summary>
        /// Built fresh on each read and copied into an array, so the result is a snapshot in the
        /// order images, videos, evidences, polls, cases and does not follow later edits.
        /// </summary>
        public IEnumerable<IUploadable> All => new CompositeEnumerable<IUploadable>().Add(Images).Add(Videos).Add(Evidences).Add(Polls).Add(Cases).ToArray();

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
        /// This iterator yields the same five button instances on every enumeration, in the order
        /// evidence, poll, video, image, case.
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

        public void AddVideos()
        {
            // A single pick arrives through Callback and a multi-select through
            // SelectManyCallback. The multi-select adds all items in one AddRange call.
            navigationService.Push<AddVideoViewModel>(new AddVideoViewModel.Parameters
            {
                Callback = reference =>
                {
                    videos.Add(new VideoFromReferenceViewModel(reference, subscription, videos, alertPresenter));
                },
                SelectManyCallback = references =>
                {
                    videos.AddRange(references
                        .Select(reference => new VideoFromReferenceViewModel(reference, subscription, videos, alertPresenter))
                        .ToArray());
                }
            });
        }

        public void AddImages()
        {
            navigationService.Push<AddImageViewModel>(new AddImageViewModel.Parameters
            {
                Callback = image =>
                {
                    logger.Debug("Image attachment added.");

                    images.Add(new AttacheableImageViewModel(subscription, navigationService, image, images, alertPresenter));
                }
            });
        }

        public void AddPolls()
        {
            navigationService.Push<AddPollViewModel>(new AddPollViewModel.Parameters
            {
                Callback = poll =>
                {
                    logger.Debug("Poll attachment added.");

                    // The poll details view model takes the main-thread helper from ObjectFactory,
                    // because that helper is not injected into this class.
                    polls.Add(new AttacheablePollDetailsViewModel(
                        new PollDetailsViewModel(subscription, poll, searchService, ObjectFactory.Instance.Get<IMainThread>()),
                        polls,
                        alertPresenter));
                }
            });
        }

        /// <summary>
        /// Adds evidence by id without navigating. The same id is passed to the attachment, to the
        /// posting wrapper and to the API adapter that uses evidenceService.
        /// </summary>
        public void AttachEvidence(int id)
        {
            evidences.Add(new AttacheableEvidenceViewModel(id, new PostingEvidence(
                    new ApiAttachingEvidence(id, evidenceService), id, new PostingOptionSummary()),
                evidences, alertPresenter));
        }

        private void AddCase()
        {
            navigationService.Push<AddCaseViewModel>(new AddCaseViewModel.Parameters
            {
                Callback = reference =>
                {
                    logger.Debug($"Attempt to add case with id [{reference.Code}]");

                    cases.Add(new AttacheableCaseViewModel(reference, cases, alertPresenter));
                },
                SelectManyCallback = references =>
                {
                    cases.AddRange(references
                        .Select(reference => new AttacheableCaseViewModel(reference, cases, alertPresenter))
                        .ToArray());
                }
            });
        }

        public void ClearAttachments()
        {
            images.Clear();

            videos.Clear();

            evidences.Clear();

            polls.Clear();

            cases.Clear();
        }

        /// <summary>
        /// Drops every attachment whose State reads UploadingState.Error, one collection at a time.
        /// The local names shadow the fields, hence the this. prefixes.
        /// </summary>
        public void RemoveFailedAttachments()
        {
            var images = this.images.Where(x => x.State.GetOrDefault() == UploadingState.Error);

            foreach (var image in images)
            {
                this.images.Remove(image);
            }

            var evidences = this.evidences.Where(x => x.State.GetOrDefault() == UploadingState.Error);

            foreach (var evidence in evidences)
            {
                this.evidences.Remove(evidence);
            }

            var videos = this.videos.Where(x => x.State.GetOrDefault() == UploadingState.Error);

            foreach (var video in videos)
            {
                this.videos.Remove(video);
            }

            var polls = this.polls.Where(x => x.State.GetOrDefault() == UploadingState.Error);

            foreach (var poll in polls)
            {
                this.polls.Remove(poll);
            }

            var cases = this.cases.Where(x => x.State.GetOrDefault() == UploadingState.Error);

            foreach (var singleCase in cases)
            {
                this.cases.Remove(singleCase);
            }
        }
    }
}
