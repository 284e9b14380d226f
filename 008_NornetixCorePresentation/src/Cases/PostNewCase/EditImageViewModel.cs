/*
 * Backs a screen for editing one image of a case being posted. Initialize takes the image, builds
 * a metadata form and copies the image's data into this view model, and copies it again each time
 * the image reports an upload. Save validates the form and stops if it is invalid; otherwise it
 * moves the picked file and the form values into the image, saves it, and navigates back if the
 * screen is still active. Deleting starts with a prompt whose confirm button runs Delete, which
 * removes the image and navigates back in the same way. Initialize must run before Save or Delete,
 * because both use the image and form that it sets.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Infrastructure.Helpers;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public class EditImageViewModel : ReactiveViewModel, IHasInitializer<PostingCaseImage>, IHasInitializer, IScreen, ITitleProvider, ITrackable
    {
        private readonly IPostingCase postingCase;
        private PostingCaseImage image = null!;

        /// <summary>
        /// Buffer size 1 replays only the latest URI, so a subscriber that arrives late still gets
        /// the current content.
        /// </summary>
        public ReplaySubject<Uri> ContentUri { get; } = new(1);
        public FilePickerViewModel EditedFile { get; } = new();
        public string Title { get; } = "Edit Image";

        public EditImageViewModel(IPostingCase postingCase, INavigationService navigationService, IAlertPresenter alertPresenter)
        {
            this.postingCase = postingCase;

            Save = new AsyncOperation(async ct =>
            {
                Metadata.Validate();
                if (!Metadata.AreValid)
                    return;

                // The file and form values must be copied into the image before image.Save is
                // called.
                image.AttachBinaries(EditedFile.CurrentValue);
                image.ReadDataFrom(Metadata);
                await IAsyncMethod.Create(async saveCt =>
                {
                    await image.Save().InvokeAsync(saveCt);

                    if (IsActive)
                        navigationService.Back();
                }).HandleUnauthorized()!.FailSafe()!.WithLogging().InvokeAsync(ct);
            });
            TriggerDelete = new AsyncOperation(async ct => DeletePrompt.Show(alertPresenter));
            Delete = new AsyncOperation(async ct =>
            {
                await IAsyncMethod.Create(async deleteCt =>
                {
                    await image.Delete().InvokeAsync();

                    if (IsActive)
                        navigationService.Back();
                }).HandleUnauthorized()!.FailSafe()!.WithLogging().InvokeAsync(ct);
            });
            DeletePrompt = new()
            {
                Message = Localizer.Localize("DeleteImagePromptTitle"),
                Positive =
                {
                    Title = Localizer.Localize("Yes, delete it"),
                    Action = () => Delete.Run(false)
                },
                Negative = { Title = Localizer.Localize("No") }
            };
        }

        public void Initialize(PostingCaseImage parameters)
        {
            image = parameters;
            // A new form is made on every initialization and gets the same Subscriptions as this
            // view model.
            Metadata = new(postingCase, Subscriptions);
            parameters.WriteDataInto(this);

            image.Uploaded.Subscribe(_ => image.WriteDataInto(this)).InScopeOf(Subscriptions);
        }

        /// <summary>
        /// Untyped entry point; a parameter that is not a PostingCaseImage makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public void Initialize(object parameters) => Initialize((PostingCaseImage)parameters);

        public IAsyncOperation Save { get; }
        public IAsyncOperation TriggerDelete { get; }
        public IAsyncOperation Delete { get; }
        public ImageMetadataFormViewModel Metadata { get; private set; } = null!;
        public Prompt DeletePrompt { get; }

        public Screen GetScreenInfo() => new(Infrastructure.Resources.Analytics.EditImage);
    }
}
