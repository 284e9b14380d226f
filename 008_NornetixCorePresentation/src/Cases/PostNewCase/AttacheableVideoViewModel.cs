/*
 * Presents an attachable video as a loadable VideoBrief view model, filled from each value that
 * the video's Saved stream emits.
 */
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using System;
using System.Reactive.Disposables;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class AttacheableVideoViewModel : LoadableViewModel<VideoBrief>
{
    private readonly IAttacheableVideo video;

    public AttacheableVideoViewModel(IAttacheableVideo video, CompositeDisposable subscriptions, IMainThread mainThread)
    {
        this.video = video;

        // Saved values pass through OnMainThread before WriteDataInto writes them into this
        // instance, and the subscription is handed to the caller's CompositeDisposable through
        // InScopeOf.
        video.Saved.OnMainThread(mainThread)
            .Subscribe(value => value.WriteDataInto(this)).InScopeOf(subscriptions);
    }

    public override string ToString()
        => video.ToString();
}
