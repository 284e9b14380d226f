/*
 * Read-side model of a published poll: it mirrors a PostingPoll into bindable options, videos,
 * evidences and related questions, and lets the user pick one option and submit a vote. The poll's
 * data is written in once, then again whenever the poll reports being fetched, changed or saved.
 * Fetch starts a reload, and the Fetched stream, handled on the main thread, drives IsBusy.
 * Searching for a question links it to the poll, and the question list grows from the poll's Added
 * events.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Data.Searching;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.CrossCutting.Data.SimpleList;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class PollDetailsViewModel: ILoadable, IFetcheable
{
    private readonly CompositeDisposable subscriptions;
    private readonly PostingPoll poll;
    private readonly EditableCollection<RelatedQuestionViewModel> questions = new();
    private readonly EditableCollection<IEvidenceViewModel> evidences = new();
    private readonly BehaviorSubject<bool> isBusy = new(false);

    public EditableCollection<OptionDetailsViewModel> Options { get; } = new();
    public EditableCollection<AttacheableVideoViewModel> Videos { get; } = new();
    public BehaviorSubject<string> Question { get; set; } = new(string.Empty);
    public string Id { get; set; } = string.Empty;
    public FieldViewModel<bool> IsActive { get; } = new(false)
    {
        Title = Localizer.Localize("Poll active")
    };

    public PollDetailsViewModel(
        CompositeDisposable subscriptions, 
        PostingPoll poll,
        ISearchService searchService,
        IMainThread mainThread)
    {
        this.subscriptions = subscriptions;
        this.poll = poll;
        poll.WriteDataInto(this);

        poll.ActivationStatus.Changed
            .SubscribeAndInitialize(() => IsActive.Set(poll.ActivationStatus.TrueIfActive()))
            .InScopeOf(subscriptions);

        // False marks the view busy; true copies the fetched data in and clears busy.
        // DistinctUntilChanged ignores repeated values.
        this.poll.Fetched
            .DistinctUntilChanged()
            .OnMainThread(mainThread)
            .Subscribe(isFetched =>
            {
                if (isFetched)
                {
                    poll.WriteDataInto(this);
                    this.isBusy.OnNext(false);
                }
                else
                {
                    this.isBusy.OnNext(true);
                }
            })
            .InScopeOf(subscriptions);

        poll.Changed.Subscribe(x => x.WriteDataInto(this)).InScopeOf(subscriptions);

        // Toggling the active field sends the new status to the server without awaiting it.
        this.IsActive.Value
            .DistinctUntilChanged()
            .Subscribe(isActive => poll.ActivationStatus.Set(isActive)
                .HandleUnauthorized(false)
                .FailSafe()
                .InvokeAsync())
            .InScopeOf(subscriptions);

        // Search hits on the Question field become related-question items; int.Parse throws if a
        // hit id is not numeric.
        this.QuestionSearch = new LifeSearchFieldViewModel<RelatedQuestionViewModel>(_ => RelatedQuestionViewModel.Undefined)
        {
            Adapter = new ElasticSearchAdapter<RelatedQuestionViewModel>(
                RelatedQuestionViewModel.Undefined, 
                searchService, 
                new[] { "Question" }, 
                hit => new RelatedQuestionViewModel { Id = int.Parse(hit.Id), Title = hit.Title })
        };

        // Undefined is the empty selection and is ignored. A real pick creates a related question
        // on the poll and saves it without awaiting; the visible list is not updated here.
        this.QuestionSearch.Value.Subscribe(value =>
        {
            if (value != RelatedQuestionViewModel.Undefined)
            {
                var related = poll.RelatedQuestions.New();
                    related.ReadDataFrom(value);
                related.Save().HandleUnauthorized(true).FailSafe().InvokeAsync();
            }
        }).InScopeOf(subscriptions);

        // Questions only grow here, from each related question the poll reports as added.
        poll.RelatedQuestions.Added
            .Subscribe(value =>
            {
                var question = new RelatedQuestionViewModel();
                value.WriteDataInto(question);
                this.questions.Add(question);
            })
            .InScopeOf(subscriptions);

        // Evidences from every option are flattened into one list, each wrapped by the factory.
        poll.Options.RunForEach(subscriptions, option =>
        {
            option.Evidences.RunForEach(subscriptions, evidence =>
            {
                evidence.WriteDataInto(this.evidences, e => new EvidenceViewModel(e, subscriptions));
            });
            
        });

        // Videos are flattened the same way across all options.
        poll.Options.RunForEach(subscriptions, option =>
        {
            option.Videos.RunForEach(subscriptions, video =>
            {
                video.WriteDataInto(Videos, e => new AttacheableVideoViewModel(e, subscriptions, mainThread));
            });
            
        });

        poll.Saved.Subscribe(value => value.WriteDataInto(this)).InScopeOf(subscriptions);
        
        Tags = new TagCollectionViewModel(this.IsCustom);
        // Copies the current view state into the poll before submitting; the loader is bound to
        // isBusy and the call is not awaited.
        Submit = new TextButtonViewModel("Submit".ToUpper(), () =>
        {
            this.poll.ReadDataFrom(this);
            this.poll.Submit().HandleUnauthorized(false).FailSafe().ShowLoader(isBusy).InvokeAsync();
        });
        
        // Stays disabled until a not-yet-voted option becomes the user's choice.
        Submit.SetEnabled(false);

        // Keeps a single choice: when an option becomes chosen while not voted, every other option
        // is cleared and Submit is enabled. For example, with three options, choosing the second
        // sets the first and third to false. Once an option reports voted, Submit is hidden.
        this.Options.ReactiveForEach(option =>
        {
            option.IsCurrentUserChoise.TogetherWith(option.IsVoted)
                .Subscribe(x =>
                {
                    var (isUserChoise, isVoted) = x;

                    if (isUserChoise && !isVoted)
                    {
                        foreach (var other in Options)
                        {
                            if (other != option)
                            {
                                other.IsCurrentUserChoise.OnNext(false);
                            }
                        }

                        Submit.SetEnabled(true); 
                    }

                    if (isVoted)
                    {
                        Submit.IsVisible.OnNext(false);
                    }
                })
                .InScopeOf(subscriptions);
        }).InScopeOf(subscriptions);
    }

    public IReactiveEnumerable<IEvidenceViewModel> Evidences => this.evidences;
    public EditableCollection<RelatedQuestionViewModel> Questions => this.questions;
    public LifeSearchFieldViewModel<RelatedQuestionViewModel> QuestionSearch { get; }
    public PostingPoll Poll => this.poll;
    public bool IsCustom { get; set; }
    public bool IsExpanded { get; set; }
    public IReactiveEnumerable<ILocalizable> Tags { get; }
    public TextButtonViewModel Submit { get; }

    /// <summary>
    /// Options built here share the view's subscriptions and carry the given index.
    /// </summary>
    public OptionDetailsViewModel NewOption(PostingOption option, int index)
    {
        return new OptionDetailsViewModel(option, subscriptions)
        {
            Index = index
        };
    }

    public IObservable<bool> IsBusy => this.isBusy;

    /// <summary>
    /// Errors pass through HandleUnauthorized and FailSafe; progress reaches IsBusy only through
    /// the Fetched stream.
    /// </summary>
    public Task Fetch()
    {
        return poll.Fetch().HandleUnauthorized(false).FailSafe().InvokeAsync();
    }
}
