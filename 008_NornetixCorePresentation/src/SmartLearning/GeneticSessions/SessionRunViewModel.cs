/*
 * Drives a running learning session. Load reads the accumulated time and the current item from the
 * API, and BuildFrom turns item data into a question step or a flashcard step. Each step's time
 * log is watched against foreground state, view lifecycle, load state and user activity. Answering
 * creates a placeholder step whose Load opens a loading view model, and the placeholder is
 * replaced by the real next step once that view model yields data. While the view is started, a
 * one-second timer refreshes the displayed time. Complete submits any pending answer, closes the
 * session and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.CrossCutting;
using GalaSoft.MvvmLight;
using Nornetix.Core.Infrastructure.Exceptions;
using Nornetix.Core.Presentation.Cards;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Content;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.QBank.Questions;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.BusinessLogic;
using static Nornetix.Core.BusinessLogic.App;
using Nornetix.Core.Http;
using Microsoft.Toolkit.Mvvm.Input;
using Nornetix.Core.Presentation.Common.UserActivity;

namespace Nornetix.Core.Presentation.SmartLearning.GeneticSessions;

public class SessionRunViewModel : ViewModel, IHasInitializer<SessionRunViewModel.Parameters>, ITitleProvider
{
    public class Parameters
    {
        public string Id { get; set; }
    }

    private readonly IApiService api;
    private readonly INavigationService navigation;
    private readonly IUserEventsMonitor userEventsMonitor;

    /// <summary>
    /// Holds the scope of the current item. The CurrentItem setter adds the new item's scope and
    /// removes the previous one, and Rx's CompositeDisposable.Remove also disposes what it removes.
    /// </summary>
    private readonly CompositeDisposable scope = new();

    private string tenant;
    private string sessionId;

    private SessionItem currentItem;
    private bool busy;
    /// <summary>
    /// The time from the server statistics plus the durations of every item replaced since then.
    /// The live item's duration is added on top only for display.
    /// </summary>
    private TimeSpan total;
    private TimeSpan timeSpent;
    private IObservable<bool> inForeground;
    private IDisposable timer;

    public SessionRunViewModel(
        IApiService api,
        INavigationService navigation,
        IApplicationLifecycle applicationLifecycle,
        IUserEventsMonitor userEventsMonitor)
    {
        // Tenant is read once here, so the whole run calls the API under the tenant that was
        // current at construction.
        tenant = Tenant.Current.Id;
        
        this.api = api;
        this.navigation = navigation;
        this.userEventsMonitor = userEventsMonitor;

        inForeground = applicationLifecycle.ObserveForeground();
        
        Load = new AsyncOperation(async ct =>
        {
            // Load only fetches when there is no current item, so restarting the view does not
            // reset an item in progress.
            if (CurrentItem == null)
            {
                var stats = await api.LearningSessions.GetStatistics(tenant, ct);
                total = stats.TimeSpent;
                TimeSpent = total;
                
                try
                {
                    var next = await api.LearningSessions.GetCurrentSessionItem(tenant, sessionId, ct);
                    CurrentItem = BuildFrom(next);
                }
                catch (NotFoundException)
                {
                    // A NotFoundException from the current-item call is treated as nothing left to
                    // do, so the session is completed and the view leaves.
                    await api.LearningSessions.CompleteSession(tenant, sessionId, ct);

                    // Pop modal after this view became active, because we need to go back (to session home)
                    var onModalClosed = () => navigation.Back();
                    WhenBecomeActive(onModalClosed);
                }
            }
        });

        Complete = new AsyncRelayCommand(ExecuteComplete);
    }

    public string Title => "Symera AI";
        
    public IAsyncOperation Load { get; }

    public TimeSpan TimeSpent
    {
        get => timeSpent;
        private set
        {
            if (SetAndRaiseIfChanged(ref timeSpent, value))
            {
                OnPropertyChanged(nameof(TimeSpentFormatted));
            }
        }
    }
        
    /// <summary>
    /// Minutes are not wrapped at hours. For example, 3725 seconds gives TotalMinutes 62.08,
    /// floored to 62, and Seconds 5, so the text is "62:05".
    /// </summary>
    public string TimeSpentFormatted => CurrentItem == null
        ? string.Empty
        : $"{(int)Math.Floor(TimeSpent.TotalMinutes):00}:{TimeSpent.Seconds:00}";
    
    public SessionItem CurrentItem
    {
        get => currentItem;
        set
        {
            // The duration is read from the outgoing item before the field changes. It is added to
            // total only when the value actually changes, so setting the same item twice does not
            // double-count.
            var elapsed = currentItem?.TimeLog?.GetTotalDuration() ?? TimeSpan.Zero;
            var item = currentItem;

            if (SetAndRaiseIfChanged(ref currentItem, value))
            {
                total += elapsed;

                if (currentItem != null)
                {
                    scope.Add(currentItem.Scope);
                }

                if (item != null)
                {
                    // Disposing the outgoing scope ends that item's subscriptions, including its
                    // time log watch.
                    scope.Remove(item.Scope);
                }
            }
        }
    }

    /// <summary>
    /// Read by the view while CurrentItem raises its change. SetCurrentItem sets it around the
    /// assignment, and it raises no change of its own.
    /// </summary>
    public bool AnimateChange { get; private set; }

    public bool Busy
    {
        get => busy;
        private set => SetAndRaiseIfChanged(ref busy, value);
    }

    public IAsyncRelayCommand Complete { get; }

    public void RefreshTimeSpent()
    {
        // For example, a total of 10:00 and a current item log of 0:30 give 10:30. Items already
        // replaced are counted in total, not here.
        TimeSpent = total + (CurrentItem?.TimeLog?.GetTotalDuration() ?? TimeSpan.Zero);
    }

    public void Initialize(Parameters parameters)
    {
        sessionId = parameters.Id;
    }

    public void Initialize(object parameters)
    {
        Initialize((Parameters)parameters);
    }

    public IEnumerable<SessionItem> EnumerateItems()
    {
        return EnumerateItems(CurrentItem);
    }

    protected override void OnStart()
    {
        if (CurrentItem == null)
        {
            // Covers a start before Load has produced an item. ExecuteIfNotRunning keeps a second
            // start from launching a parallel load.
            Load.ExecuteIfNotRunning();
        }

        // A new timer is created on each start. StartWith(-1) refreshes at once instead of after a
        // second, and ObserveOn moves refreshes to the UI scheduler because they raise property
        // changes.
        timer = Observable
            .Interval(TimeSpan.FromSeconds(1))
            .StartWith(-1)
            .ObserveOn(Schedulers.UI)
            .Subscribe(_ =>
            {
                RefreshTimeSpent();
            });
    }

    protected override void OnStop()
    {
        timer?.Dispose();
    }

    private void SetCurrentItem(SessionItem item, bool animated = true)
    {
        // Set before the assignment so handlers reacting to CurrentItem see the requested mode,
        // then reset so later changes animate by default.
        AnimateChange = animated;
        
        CurrentItem = item;

        AnimateChange = true;
    }

    private SessionItem CardItem(int id)
    {
        // Shadows the field and is re-read from Tenant.Current when the card is built.
        var tenant = Tenant.Current.Id;
        var card = ObjectFactory.Instance.Get<CardObject>();
        var component = new SessionCardItemViewModel { Flashcard = card };
        
        var timeLog = new TimeLog();
        var item = new SessionItem
        {
            Component = component,
            TimeLog = timeLog
        };

        // Turns true once the card content is non-null. It feeds both the time log and the
        // user-activity window.
        var hasLoaded = card
            .ObserveProperty(c => c.Card, true)
            .Select(c => c is not null);

        timeLog
            .Watch(
                inForeground,
                component.Lifecyle.ToObservable(),
                hasLoaded,
                userEventsMonitor.UserIsActiveWithin(hasLoaded, Constants.UserIdleTimeout))
            .InScopeOf(item.Scope);

        card.Identity = new CardIdentity { Tenant = tenant, CardId = id };

        // A card response immediately makes a loading placeholder the current item. Tossing the
        // card is sent as mastery 0.
        card.OnResponseMade = mastery => LoadMasteryResponse(mastery, card, timeLog);
        card.OnToss = _ => LoadMasteryResponse(0, card, timeLog);

        return item;
    }
    
    private SessionItem QuestionItem(int id)
    {
        var component = ViewModelFactory.Instance.Create<SessionQuestionItemViewModel>(new ObjectLink(id, null));
        
        var timeLog = new TimeLog();
        var item = new SessionItem
        {
            Component = component,
            TimeLog = timeLog
        };

        var hasLoaded = component
            .ObserveProperty(c => c.Question, true)
            .Select(q => q != null);

        timeLog
            .Watch(
                inForeground,
                component.Lifecyle.ToObservable(),
                hasLoaded,
                userEventsMonitor.UserIsActiveWithin(hasLoaded, Constants.UserIdleTimeout))
            .InScopeOf(item.Scope);

        // One response object is shared by the handlers below, so the last SelfProgress value
        // before submission wins.
        var response = new ItemResponse { 
            ItemId = id.ToString(), 
            ItemType = ItemType.Question
        };

        component.AnswerSubmitted += (_, args) =>
        {
            response.Answer = args.Answer;
            response.Mastery = component.SelfProgress.Value;

            // Submitting only attaches the loading placeholder as NextItem. Unlike cards, the
            // current item is not switched here, and a repeated submission replaces the
            // placeholder.
            item.NextItem = LoadNextItem(response, timeLog);
        };

        component.SelfProgress.ProgressChanged += (_, args) =>
        {
            response.Mastery = component.SelfProgress.Value;
        };

        item.OnComplete = async () =>
        {
            // If the item was completed during the validation of the response, then we don't need to submit
            // any data
            if (item.NextItem == null)
            {
                return;
            }
            
            // Sampled at completion, so the figure covers the whole time spent on the item.
            response.TimeSpent = timeLog.GetTimeSpent();
                
            try
            {
                // A NotFoundException is swallowed so that ExecuteComplete still goes on to
                // complete the session. Other errors reach its catch.
                await api.LearningSessions.SubmitSessionItemResponse(tenant, sessionId, response, CancellationToken.None).ConfigureAwait(false);
            }
            catch (NotFoundException)
            {
            }
        };

        return item;
    }

    private void LoadMasteryResponse(int mastery, CardObject card, TimeLog timeLog)
    {
        var nextItem = LoadNextItem(new ItemResponse { 
            ItemId = card.Id.ToString(), 
            ItemType = ItemType.FlashCard,
            Answer = mastery,
            Mastery = mastery
        }, timeLog);

        SetCurrentItem(nextItem);
    }

    private SessionItem LoadNextItem(ItemResponse response, TimeLog timeLog)
    {
        // The placeholder has no component, so SessionItem.MakeActive runs this Load the first
        // time the placeholder is shown.
        var nextItem = new SessionItem();
            
        nextItem.Load = new AsyncOperation(ct =>
        {
            // Sampled when the placeholder loads, not when the answer was given.
            response.TimeSpent = timeLog.GetTimeSpent();

            var vm = ViewModelFactory.Instance.Create<LoadingNextItemViewModel>(new LoadingNextItemViewModel.Parameters
            {
                SessionId = sessionId,
                Response = response
            });

            vm
                .ObserveProperty(c => c.Data, true)
                .Where(data => data != null)
                .Subscribe(data =>
                {
                    // Once data arrives, the real next item becomes current without animation.
                    // This also removes the placeholder's scope if the placeholder was current.
                    SetCurrentItem(BuildFrom(data), false);
                });

            nextItem.Component = vm;

            return Task.CompletedTask;
        });

        return nextItem;
    }

    private SessionItem BuildFrom(NextItemResponse data) => BuildFrom(data.NextItem);

    private SessionItem BuildFrom(Data.SmartLearning.SessionItem data)
    {
        // For example, Type Question with Id "42" builds QuestionItem(42). A non-numeric id makes
        // int.Parse throw FormatException, and any other type throws NotSupportedException.
        return data.Type switch
        {
            ItemType.Question => QuestionItem(int.Parse(data.Id)),
            ItemType.FlashCard => CardItem(int.Parse(data.Id)),
            _ => throw new NotSupportedException()
        };
    }

    private async Task ExecuteComplete()
    {
        // Busy stays true on success because the view is leaving. It is reset only on failure.
        Busy = true;

        bool completed = false;

        try
        {
            // A pending question response is submitted before the session is closed. Items without
            // OnComplete go straight on.
            await (CurrentItem?.OnComplete?.Invoke() ?? Task.CompletedTask);
            await api.LearningSessions.CompleteSession(tenant, sessionId, CancellationToken.None);
            
            completed = true;

        }
        catch (Exception ex)
        {
            Busy = false;

            // Error handling waits until this view is active again, as with navigation below.
            var onModalClosed = () => ExceptionHandler.Handle(ex, true);
            
            WhenBecomeActive(onModalClosed, true);
        }

        // Kept outside the try so that a failure to complete never navigates back.
        if (completed)
        {
            // Pop modal after this view became active, because we need to go back (to session home)
            var onModalClosed = () => navigation.Back();
            WhenBecomeActive(onModalClosed);
        }
    }

    /// <summary>
    /// Walks the NextItem chain, yielding the given item first and then each successor. Every level
    /// adds a nested iterator, so long chains cost more per element.
    /// </summary>
    internal static IEnumerable<SessionItem> EnumerateItems(SessionItem item)
    {
        if (item == null)
        {
            yield break;
        }

        yield return item;

        foreach (var next in EnumerateItems(item.NextItem))
        {
            yield return next;
        }
    }
}
