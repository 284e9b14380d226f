/*
 * Publishes a countdown string such as "02h 07m" giving the time left until midnight in a chosen
 * time zone. When the started observable fires, the current Timer is subscribed on the main
 * thread. That timer ticks every 30 seconds and when the app returns to the foreground, and each
 * tick recomputes the text. Setting TimeZone recomputes it at once, and nothing is published while
 * the zone is null.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Nornetix.CrossCutting.Colors;
using Nornetix.CrossCutting.Data.Primitives;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;

namespace Nornetix.Core.Presentation.Groups.AnalyticsSection;

public class RemainingTimeViewModel
{
    private readonly IDateTime now;
    private readonly CompositeDisposable subscriptions;
    private readonly ReplaySubject<string> value = new(1);
    private ITimer? timer;
    private TimeZoneInfo? timeZone;

    public RemainingTimeViewModel(
        IDateTime now,
        IBackgroundNotification backgroundNotification,
        IMainThread mainThread,
        IObservable<Unit> started,
        CompositeDisposable subscriptions)
    {
        this.now = now;
        this.subscriptions = subscriptions;
        Timer = new EachIntervalAndOnForegroundElapseTimer(30.Seconds(), backgroundNotification);

        started.Subscribe(_ => Timer.OnMainThread(mainThread)
            .Subscribe(_ => UpdateRemainingTime())
            .InScopeOf(subscriptions))
            .InScopeOf(subscriptions);
    }

    public ITimer Timer
    {
        get => timer!;
        // A replacement timer is tied to the shared subscriptions so it is disposed with them.
        // Because the started handler reads Timer only when it fires, only a timer assigned before
        // then is the one observed.
        set => (timer = value).InScopeOf(subscriptions);
    }

    public TimeZoneInfo? TimeZone
    {
        get => timeZone;
        set
        {
            timeZone = value;
            UpdateRemainingTime();
        }
    }

    public IObservable<string> Value => value;

    private void UpdateRemainingTime()
    {
        if (TimeZone != null)
        {
            // The injected clock's DateTime is taken as local time and converted into the target
            // zone. For example, a converted time of 21:52:30 leaves 02:07:30 until the next
            // midnight, which formats as "02h 07m". Seconds are dropped, not rounded.
            var now = TimeZoneInfo.ConvertTime(this.now.DateTime, TimeZoneInfo.Local, TimeZone);
            var nextDate = now.Date;
            var remainingTime = nextDate.AddDays(1).Subtract(now);
            var hours = remainingTime.ToString("hh");
            var minutes = remainingTime.ToString("mm");
            this.value.OnNext($"{hours}h {minutes}m");
        }
    }
}
