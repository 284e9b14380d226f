/*
 * Runs the polls step of posting a case. It keeps two editable collections of polls, plus filtered
 * views of custom, imported and active polls, and offers buttons that save, reset, continue or
 * open the import screen. The posting case's polls write their data into this view model once at
 * construction and again on each Changed signal, and their busy flag feeds IsBusy. Completing the
 * step saves each editable poll in turn and succeeds only if every poll ended saved or empty. That
 * check gates both the OnNext signal and leaving the step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Cases.PostNewCase.Steps.Polls.Import;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;
using Screen = Nornetix.Core.Infrastructure.Analytics.Screen;
using Nornetix.Core.Presentation.Cases.PostNewCase.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public class PollsViewModel : ReactiveViewModel, IStepViewModel, IStepItemViewModel, ILeavingCallback, ILoadable, ITrackable
    {

        /// <summary>
        /// A BehaviorSubject, so new subscribers get the latest value at once, starting with false.
        /// </summary>
        public ISubject<bool> ForceEnabledForNavigation { get; } = new BehaviorSubject<bool>(false);

        public IStepDescription Description { get; } = new PostNewCaseStepDescription(Localizer.Localize("Polls"));

        /// <summary>
        /// Both are resolved from the global object factory when the field initializers run, before
        /// the constructor body.
        /// </summary>
        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();
        private readonly INavigationService navigationService = ObjectFactory.Instance.Get<INavigationService>();
        
        private readonly IMainThread mainThread;
        private readonly IAlertPresenter alertPresenter;
        private readonly IPostingCase postingCase;
        private readonly ValidatableCollection fields;

        /// <summary>
        /// Fires only from ProcessNext, and only after TryToComplete returns true.
        /// </summary>
        private readonly Subject<Unit> onNext = new Subject<Unit>();
        private readonly BehaviorSubject<bool> isCompleted = new BehaviorSubject<bool>(false);
        /// <summary>
        /// Mirrors the posting case's polls IsBusy stream, which is forwarded in the constructor.
        /// </summary>
        private readonly BehaviorSubject<bool> isBusy = new BehaviorSubject<bool>(false);

        public PollsViewModel(IPostingCase postingCase, IAlertPresenter alertPresenter, IMainThread mainThread)
        {
            this.mainThread = mainThread;
            this.alertPresenter = alertPresenter.SelfOrResolve<IAlertPresenter>();
            this.postingCase = postingCase.SelfOrResolve<IPostingCase>();
            
            // Created first because MainAction and ContinueButton share this same operation, so
            // both run ProcessNext.
            Next = new AsyncOperation(ProcessNext);
            EditablePolls = new EditableCollection<EditablePollViewModel>();
            DetailedPolls = new EditableCollection<PollDetailsViewModel>();

            // Each filtered view is tied to Subscriptions, so its tracking ends when this view
            // model's subscriptions are disposed.
            CustomPolls = EditablePolls
                .ReactiveWhere(p => p.Property(x => x.IsCustom).IsTrue())
                .InScopeOf(Subscriptions);
            
            // Imported polls come from DetailedPolls, while custom polls come from EditablePolls.
            ImportedPolls = DetailedPolls
                .ReactiveWhere(p => p.Property(x => x.IsCustom).IsFalse())
                .InScopeOf(Subscriptions);
            
            ActivePolls = DetailedPolls
                .ReactiveWhere(x => x.Field(i => i.IsActive).IsTrue())
                .InScopeOf(Subscriptions);

            new MarkStepCompletedIfPatientInfoIsSubmitted(this.postingCase, isCompleted).InScopeOf(Subscriptions);

            fields = new ValidatableCollection(EditablePolls);

            MainAction = new TextButtonViewModel()
            {
                Title = Localizer.Localize("Save"),
                Operation = Next,
            };
            
            this.postingCase.Polls.IsBusy
                .Subscribe(pollsAreLoading => isBusy.OnNext(pollsAreLoading))
                .InScopeOf(Subscriptions);

            // Comes after the collections and filtered views are created, because the posting case
            // is given this view model to write into.
            this.postingCase.Polls.WriteDataInto(this);

            this.postingCase.Polls.Changed
                .Subscribe(_ => this.postingCase.Polls.WriteDataInto(this)) 
                .InScopeOf(Subscriptions);

            // Runs only the save-and-check, so unlike ContinueButton it never emits OnNext.
            SaveButton = new TextButtonViewModel()
            {
                Title = "Save".ToUpper(),
                Operation = new AsyncOperation(async ct => await TryToComplete(ct))
            };

            CancelButton = new TextButtonViewModel()
            {
                Title = "Cancel".ToUpper(),
                Operation = new AsyncOperation(async ct =>
                {
                    // Custom polls are reset one at a time, and each Reset is awaited before the
                    // next starts.
                    foreach (var customPoll in CustomPolls)
                    {
                        await customPoll.Reset.Run();
                    }
                })
            };
            
            ContinueButton = new TextButtonViewModel()
            {
                Title = "Continue".ToUpper(),
                Operation = Next,
            };
            
            ImportPollButton = new TextButtonViewModel()
            {
                Title = "Import Polls".ToUpper(),
                Operation = new AsyncOperation(async ct =>
                {
                    navigationService.Present<ImportPollViewModel>(string.Empty);
                })
            };
            
            // Save and Cancel show only while a custom poll has changed, and Continue shows only
            // while none has, so the two sets never show together.
            new HasChangedPoll(CustomPolls)
                .InScopeOf(Subscriptions)
                .Subscribe(hasChangedPolls =>
                {
                    SaveButton.IsVisible.OnNext(hasChangedPolls);
                    CancelButton.IsVisible.OnNext(hasChangedPolls);
                    
                    ContinueButton.IsVisible.OnNext(!hasChangedPolls);
                })
                .InScopeOf(Subscriptions);
        }
        
        /// <summary>
        /// The subset of DetailedPolls whose IsActive field is true.
        /// </summary>
        public FilteredEditableCollection<PollDetailsViewModel> ActivePolls { get; set; }

        public FilteredEditableCollection<PollDetailsViewModel> ImportedPolls { get; }
        
        public FilteredEditableCollection<EditablePollViewModel> CustomPolls { get; }
        
        public TextButtonViewModel SaveButton { get; }
        
        public TextButtonViewModel ImportPollButton { get; }
        
        public TextButtonViewModel CancelButton { get; }
        
        public TextButtonViewModel ContinueButton { get; }
        
        private async Task ProcessNext(CancellationToken ct)
        {
            if (await TryToComplete(ct))
            {
                onNext.OnNext(Unit.Default);
            }
        }

        /// <summary>
        /// Awaits each editable poll's Save in turn, then asks whether every poll is saved or
        /// empty. For example, with one saved poll, one empty poll and one unsaved poll with
        /// content, the result is false. An empty list gives true, because All is true on no items.
        /// </summary>
        private async Task<bool> TryToComplete(CancellationToken ct)
        {
            foreach (var poll in EditablePolls)
            {
                await poll.Save.Run();
            }
            
            if (EditablePolls.All(x => x.Saved || new IsPollEmpty(x).Value))
            {
                return true;
            }

            return false;
        }

        public ISubject<bool> IsCompleted => isCompleted;
        public IAsyncOperation Next { get; }
        public TextButtonViewModel MainAction { get; }
        public ITextButtonViewModel NextButton { get; }
        public IObservable<Unit> OnNext => onNext;

        public IEditableCollection<EditablePollViewModel> EditablePolls { get; }
        public IEditableCollection<PollDetailsViewModel> DetailedPolls { get; }

        /// <summary>
        /// With no argument, the posting case's polls create a fresh poll. The new poll goes into
        /// EditablePolls only, not DetailedPolls.
        /// </summary>
        public void AddPoll(PostingPoll poll = null)
        {
            if (poll == null)
            {
                poll = postingCase.Polls.New();
            }
            EditablePolls.Add(NewEditablePoll(poll));
        }

        public EditablePollViewModel NewEditablePoll(PostingPoll poll)
        {
            // Passes this view model's Subscriptions, so the child's subscriptions are disposed
            // along with this one.
            return new EditablePollViewModel(poll, Subscriptions);
        }
        
        public PollDetailsViewModel NewDetailedPoll(PostingPoll poll)
        {
            // Resolves a search service from the object factory on every call.
            return new PollDetailsViewModel(Subscriptions, poll, ObjectFactory.Instance.Get<ISearchService>(), mainThread);
        }
        
        public void Complete()
        {
            isCompleted.OnNext(true);
        }

        /// <summary>
        /// Copies the current order of DetailedPolls onto EditablePolls, pairing items whose Poll
        /// is the same object. It then sends that order to the posting case, wrapped in
        /// HandleUnauthorized and FailSafe. The send starts with CancellationToken.None and is not
        /// awaited, so the debug line is logged before it finishes.
        /// </summary>
        public void ApplyReordering(IEnumerable<PollDetailsViewModel> items)
        {
            new ApplyNewOrder<PollDetailsViewModel, EditablePollViewModel>()
            {
                From = DetailedPolls,
                To = EditablePolls,
                RelatesTo = (detailed, editable) => ReferenceEquals(detailed.Poll, editable.Poll)
            }.Invoke();
            
            postingCase.Polls.ApplyNewOrder(DetailedPolls.Select(x => x.Poll))
                .HandleUnauthorized()
                .FailSafe()
                .InvokeAsync(CancellationToken.None);
            
            logger.Debug("New order applied.");
        }

        /// <summary>
        /// Leaving runs the same save-and-check as the Save button, and its result is returned.
        /// </summary>
        public async Task<bool> OnLeave(CancellationToken ct)
        {
            return await TryToComplete(ct);
        }

        public IObservable<bool> IsBusy => isBusy;

        /// <summary>
        /// Reports the edit-case polls screen for analytics tracking.
        /// </summary>
        public Screen GetScreenInfo()
        {
            return new Screen(AnalyticsResources.EditCasePolls);
        }
    }
}
