/*
 * Lets the user type a numeric poll id, look the poll up, see a preview and import it. Find and
 * Import share the template field: Find creates it and Import uses it. The Import button stays
 * hidden until a Find has produced a preview, which is what keeps Import from running before a
 * template exists. Both calls go through the same loader, so IsBusy covers either request.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Nornetix.Core.BusinessLogic.Search;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PushNotificationCenterModels;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Steps.Polls.Import;

/// <summary>
/// Finds a poll template by its id, previews it, and imports it into the posting case.
/// </summary>
public class ImportPollByIdViewModel : ILoadable, IModalViewModel
{
    private readonly BehaviorSubject<bool> isBusy = new(false);
    private readonly BehaviorSubject<PollDetailsViewModel?> preview = new(null);
    private PollTemplate? template;

    public ImportPollByIdViewModel(IPostingCase postingCase, CompositeDisposable subscriptions, IMainThread mainThread)
    {
        FindButton = new TextButtonViewModel("Find".ToUpper(), async () =>
        {
            // Each search first hides Import and clears the preview, so an old preview never stays
            // next to a new id.
            ImportButton.IsVisible.OnNext(false);
            preview.OnNext(null);
            // Text that is not an int, for example an empty field or "12a", ends the search with
            // nothing shown. "42" goes on with id 42.
            if (!int.TryParse(PollId.CurrentValue, out var id))
            {
                return;
            }

            template = postingCase.Polls.New(id);
            // As captures the method object so its Result can be read once InvokeAsync has
            // finished.
            await template.IsEligible()
                .As<IAsyncMethod<PostingPoll?>>(out var isEligible)
                .HandleUnauthorized()
                .ShowLoader(isBusy)
                .FailSafe()
                .InvokeAsync();

            // A template that is missing or not allowed shows nothing and cannot be imported.
            if (isEligible.Result != null)
            {
                preview.OnNext(new PollDetailsViewModel(subscriptions, isEligible.Result,
                    ObjectFactory.Instance.Get<ISearchService>(), mainThread));
                ImportButton.IsVisible.OnNext(true);
            }
        });

        // Failures are swallowed by FailSafe, so the modal closes whether or not the import
        // succeeded.
        ImportButton = new TextButtonViewModel("Import".ToUpper(), async () =>
        {
            await template!.Import()
                .HandleUnauthorized()
                .ShowLoader(isBusy)
                .FailSafe()
                .InvokeAsync();

            ModalHandle?.Close();
        });
        // Hidden from the start, so only a Find that returns a poll can show it.
        ImportButton.IsVisible.OnNext(false);
    }

    public EditTextFieldViewModel PollId { get; } = new("")
    {
        Title = "Poll Id",
        KeyboardStyle = KeyboardStyle.Numbers
    };

    public TextButtonViewModel FindButton { get; }
    public TextButtonViewModel ImportButton { get; }
    public IObservable<PollDetailsViewModel?> Preview => preview;
    public IObservable<bool> IsBusy => isBusy;
    public Nornetix.Core.Presentation.Settings.IModalHandle? ModalHandle { get; set; }
}
