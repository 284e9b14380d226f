/*
 * Drives the references step from the case's poll list. The polls are written into this view model
 * now and again whenever the source reports a change, and ActivePolls follows the polls whose
 * IsActive field is true. New builds the view model for each poll. A helper watching Polls marks
 * the step complete, IsBusy mirrors the polls' loading flag, and Next only signals OnNext, leaving
 * the move to whoever listens. Every subscription is scoped to Subscriptions.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.FilterModels;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Data.SimpleList;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;
using Screen = Nornetix.Core.Infrastructure.Analytics.Screen;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// References step of the case-posting flow: one tab per active poll, where evidence and videos
/// are attached to the options.
/// </summary>
public class ReferencesViewModel : ReactiveViewModel, IStepViewModel, IStepItemViewModel, ILoadable, ITrackable
{
    private readonly IPostingCase postingCase;
    private readonly IMainThread mainThread;
    private readonly Subject<Unit> onNext = new();
    private readonly BehaviorSubject<bool> isCompleted = new(false);
    private readonly BehaviorSubject<bool> isBusy = new(false);

    public ReferencesViewModel(IPostingCase postingCase, IMainThread mainThread)
    {
        // Everything below uses the field, not the parameter, so it all reads the instance that
        // SelfOrResolve returns.
        this.postingCase = postingCase.SelfOrResolve<IPostingCase>();
        this.mainThread = mainThread;

        Polls = new EditableCollection<PollDetailsViewModel>();
        ActivePolls = Polls
            .ReactiveWhere(x => x.Field(i => i.IsActive).IsTrue())
            .InScopeOf(Subscriptions);

        // The helper is kept alive only by Subscriptions; it writes into isCompleted, which
        // IsCompleted exposes.
        new MarkStepCompletedIfPollIsPresented(Polls, isCompleted).InScopeOf(Subscriptions);

        // The operation awaits nothing, so the OnNext listeners run synchronously inside Run.
        Next = new AsyncOperation(async ct => onNext.OnNext(Unit.Default));
        MainAction = new TextButtonViewModel()
        {
            Title = Localizer.Localize("Next"),
            Operation = Next,
        };
        // NextButton and MainAction are the same instance, so either one drives the same
        // operation.
        NextButton = MainAction;

        this.postingCase.Polls.IsBusy
            .Subscribe(pollsAreLoading => isBusy.OnNext(pollsAreLoading))
            .InScopeOf(Subscriptions);

        // This write happens once before subscribing, so the view starts filled even if Changed
        // does not emit on subscribe.
        this.postingCase.Polls.WriteDataInto(this);
        this.postingCase.Polls.Changed
            .Subscribe(_ => this.postingCase.Polls.WriteDataInto(this))
            .InScopeOf(Subscriptions);
    }

    public IStepDescription Description { get; } = new PostNewCaseStepDescription(Localizer.Localize("References"));
    public ISubject<bool> ForceEnabledForNavigation { get; } = new BehaviorSubject<bool>(false);
    public ISubject<bool> IsCompleted => isCompleted;
    public IEditableCollection<PollDetailsViewModel> Polls { get; }
    public FilteredEditableCollection<PollDetailsViewModel> ActivePolls { get; }
    public IAsyncOperation Next { get; }
    public TextButtonViewModel MainAction { get; }
    public TextButtonViewModel NextButton { get; }
    public IObservable<Unit> OnNext => onNext;
    public IObservable<bool> IsBusy => isBusy;

    public PollDetailsViewModel New(PostingPoll poll)
    {
        // Each poll's view model shares this step's Subscriptions and gets its search service from
        // the global factory when it is created.
        return new PollDetailsViewModel(Subscriptions, poll, ObjectFactory.Instance.Get<ISearchService>(), mainThread);
    }

    public Screen GetScreenInfo()
    {
        return new Screen(AnalyticsResources.EditCaseAddReferences);
    }
}
