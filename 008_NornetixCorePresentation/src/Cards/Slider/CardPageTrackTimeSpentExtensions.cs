/*
 * Attaches time-spent tracking to a card page. Intervals are gathered by an observer hooked to the
 * page lifecycle and sent to the API as time logs for the page's card. Counting depends on the app
 * being in the foreground, the card being loaded, and the user being active within the idle
 * timeout.
 */
using System;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Nornetix.CrossCutting;
using Nornetix.Core.Data.Cards;
using Nornetix.Core.Data.SmartLearning;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.UserActivity;
using Nornetix.Core.Presentation.SmartLearning;

namespace Nornetix.Core.Presentation.Cards.Slider;

public static class CardPageTrackTimeSpentExtensions
{
	public static void TrackTimeSpent(this CardPageViewModel model, StopWatch stopwatch = null)
	{
		IApplicationLifecycle applicationLifecycle = ObjectFactory.Instance.Get<IApplicationLifecycle>();
		IUserEventsMonitor userEvents = ObjectFactory.Instance.Get<IUserEventsMonitor>();
		IApiService api = ObjectFactory.Instance.Get<IApiService>();
		CardObject flashcard = model.Flashcard;
		// Captures the card object itself, so its tenant and id are read each time a log is sent,
		// not when tracking is set up.
		Func<TimeInterval[], System.Threading.Tasks.Task> store = async delegate(TimeInterval[] time)
		{
			await api.Cards.LogTime(flashcard.Tenant, flashcard.Id, time, System.Threading.CancellationToken.None);
		};
		// Time counts only once the card has loaded; observeInitialValue emits false at once so the
		// not-loaded state is known from the start.
		IObservable<bool> isLoaded = from data in flashcard.ObserveProperty((Expression<Func<CardObject, Card>>)((CardObject c) => c.Card), observeInitialValue: true)
			select data != null;
		TimeReporter reporter = new TimeReporter(store);
		TimeSpentObserver observer = new TimeSpentObserver(reporter, stopwatch, applicationLifecycle.ObserveForeground(), isLoaded, userEvents.UserIsActiveWithin(isLoaded, Constants.UserIdleTimeout));
		model.Lifecyle.AddObserver(observer);
	}
}
