/*
 * Backs the screen for editing a video already attached to a case. Initialize takes the video,
 * builds its metadata form and writes the video's data into this model, and it writes the data
 * again whenever the video reports an upload. Save validates the form and stops if it is invalid;
 * otherwise it attaches the picked file, copies the form back into the video and saves it. Delete
 * removes the video after the user confirms the prompt that StartDeleting shows. Both wrap their
 * call with unauthorized handling, fail-safe handling and logging. Initialize must run before Save
 * or Delete, because both use the video and form it sets.
 */
using System;
using System.Reactive.Subjects;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Resources = Nornetix.Core.Infrastructure.Resources;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class EditVideoViewModel : ReactiveViewModel, IHasInitializer<PostingCaseVideo>, IScreen, ITitleProvider, ITrackable
{
    private PostingCaseVideo video;
    private readonly IPostingCase postingCase;
    /// <summary>
    /// Replays only the most recent value, so a subscriber that arrives late still gets the current
    /// content address.
    /// </summary>
    public ReplaySubject<Uri?> ContentUri { get; } = new(1);
    public FilePickerViewModel EditedFile { get; } = new();

    public Prompt DeletePrompt { get; }

    public EditVideoViewModel(IPostingCase postingCase, INavigationService navigationService,
        IAlertPresenter alertPresenter)
    {
        this.postingCase = postingCase;
        Save = new AsyncOperation(async ct =>
        {
            // Validation runs before anything is copied, so an invalid form leaves the video
            // untouched.
            Metadata.Validate();
            if (!Metadata.AreValid) return;
            video.AttachBinaries(EditedFile.CurrentValue);
            video.ReadDataFrom(Metadata);
            await IAsyncMethod.Create(async ct =>
            {
                await video.Save().InvokeAsync(ct);
                // IsActive is read after the save completes, so navigation happens only if the
                // screen is still active at that point.
                if (IsActive) navigationService.Back();
            }).HandleUnauthorized(true).FailSafe().WithLogging().InvokeAsync(ct);
        });
        StartDeleting = new AsyncOperation(async ct =>
        {
            try
            {
                // Any exception from showing the prompt is discarded, so StartDeleting itself
                // never fails.
                DeletePrompt.Show(alertPresenter);
            }
            catch
            {
                // ignored
            }
        });
        Delete = new AsyncOperation(async ct =>
        {
            await IAsyncMethod.Create(async ct =>
            {
                await video.Delete().InvokeAsync();
                if (IsActive) navigationService.Back();
            }).HandleUnauthorized(true).FailSafe().WithLogging().InvokeAsync(ct);
        });
        // The button lambda reads Delete only when pressed, so building the prompt last in the
        // constructor still works.
        DeletePrompt = new Prompt
        {
            Message = Localizer.Localize("DeleteVideoPromptTitle"),
            Positive =
            {
                Title = Localizer.Localize("Yes, delete it"),
                Action = () => Delete.Run(false)
            },
            Negative =
            {
                Title = Localizer.Localize("No"),
            }
        };
    }

    public new IAsyncOperation Save { get; }

    public IAsyncOperation StartDeleting { get; }

    public IAsyncOperation Delete { get; }

    public VideoMetadataFormViewModel Metadata { get; private set; }

    public void Initialize(PostingCaseVideo parameters)
    {
        video = parameters;
        // A new form is built on each Initialize call, and its disposables join this view model's
        // Subscriptions.
        Metadata = new VideoMetadataFormViewModel(postingCase, Subscriptions);
        parameters.WriteDataInto(this);
        // The subscription is scoped to Subscriptions, so the refreshes stop when this view
        // model's subscriptions are disposed.
        video.Uploaded.Subscribe(x => { video.WriteDataInto(this); }).InScopeOf(Subscriptions);
    }

    public string Title => "Edit Video";

    public void Initialize(object parameters)
    {
        // The cast throws InvalidCastException for an argument that is not a PostingCaseVideo.
        Initialize((PostingCaseVideo)parameters);
    }

    public Uri VideoUri { get; set; }

    public Screen GetScreenInfo()
    {
        return new Screen(Resources.Analytics.EditVideo);
    }
}
