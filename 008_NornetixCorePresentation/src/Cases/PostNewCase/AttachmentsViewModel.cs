/*
 * Lets a user pick an image or a video for a posting case, fill in its metadata, save it, and then
 * move on to the next step. The constructor creates one pending image and one pending video from
 * the posting case. It also groups each picker with its metadata form into a fields collection, so
 * each pair is validated and reset together. Upload saves the pair for the selected subtab and,
 * once the save returns, starts a fresh pending item and clears that pair. Next and OnLeave share
 * one check: while either picker still holds a file, a prompt is shown instead of advancing. The
 * Save, Cancel and Continue buttons switch visibility from the two picker values.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Threading;
using Nornetix.Core.Infrastructure.Helpers;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Common.ListOfSteps;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.CrossCutting.Data;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Cases.PostNewCase
{
    public class AttachmentsViewModel : ReactiveViewModel, IStepViewModel, ILeavingCallback
    {
        /// <summary>
        /// Chooses which picker and form pair ProcessUpload validates and saves; any value other
        /// than Image takes the video path.
        /// </summary>
        public enum SubTab
        {
            Image,
            Video
        }

        private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

        private readonly INavigationService navigationService;
        private readonly IAlertPresenter alertPresenter;
        private readonly IPostingCase postingCase;
        private readonly FieldsCollection imageFields;
        private readonly FieldsCollection videoFields;

        private readonly AsyncOperation cancel;

        /// <summary>
        /// Starts false; Complete pushes true, and the same subject is handed to the helper created
        /// in the constructor, so both can set the step's completion state.
        /// </summary>
        private readonly BehaviorSubject<bool> isCompleted = new BehaviorSubject<bool>(false);
        /// <summary>
        /// Emits when the step should advance; fed by ProcessNext after OnLeave allows it, and by
        /// the prompt's Proceed action.
        /// </summary>
        private readonly Subject<Unit> onNext = new Subject<Unit>();

        /// <summary>
        /// The pending items receive binaries and metadata before each save and are replaced after
        /// a successful one, so a later upload never reuses an already saved object.
        /// </summary>
        private PostingCaseImage postingImage;
        private PostingCaseVideo postingVideo;

        public IStepDescription Description { get; } = new PostNewCaseStepDescription(
            Localizer.Localize("Images")
        );

        public ISubject<bool> ForceEnabledForNavigation { get; } = new BehaviorSubject<bool>(false);

        public AttachmentsViewModel(
            IPostingCase postingCase,
            IAlertPresenter alertPresenter,
            INavigationService navigationService,
            IFileUploadService fileUploadService
        ) {
            this.navigationService = navigationService.SelfOrResolve();
            this.alertPresenter = alertPresenter.SelfOrResolve();
            this.postingCase = postingCase.SelfOrResolve();

            // Created up front so ProcessUpload can attach binaries to them without checking for
            // null.
            this.postingImage = this.postingCase.Images.New();
            this.postingVideo = this.postingCase.Videos.New();

            // The required rule makes imageFields.Validate fail while no image is chosen; the
            // video picker below is set up the same way with the video folder path.
            ImagePicker = new FilePickerWithEditingViewModel(Subscriptions, fileUploadService, this.navigationService) {
                Title = Localizer.Localize("Upload Images"),
                Note = Localizer.Localize("Choose Image First"),
                FolderPath = IPostingCase.CaseImageFolderPath,
                ValidationRules = {
                    new FieldIsRequiredRule()
                }
            };
            VideoPicker = new FilePickerWithEditingViewModel(Subscriptions, fileUploadService, this.navigationService) {
                Title = Localizer.Localize("Upload Videos"),
                Note = Localizer.Localize("Choose Video First"),
                FolderPath = IPostingCase.CaseVideoFolderPath,
                ValidationRules = {
                    new FieldIsRequiredRule()
                }
            };
            Next = new AsyncOperation(ProcessNext);
            Upload = new AsyncOperation(ProcessUpload);
            cancel = new AsyncOperation(ProcessCancel);
            VideoMetadata = new VideoMetadataFormViewModel(this.postingCase, Subscriptions);
            ImageMetadata = new ImageMetadataFormViewModel(this.postingCase, Subscriptions);

            new MarkStepCompletedIfPatientInfoIsSubmitted(this.postingCase, isCompleted)
                .InScopeOf(Subscriptions);

            // Bundling picker and form lets one Validate/AreValid/ResetAll call cover the whole
            // image pair; videoFields below does the same for video.
            imageFields = new FieldsCollection(
                new CompositeEnumerable<FieldViewModel>()
                    .Add(ImagePicker)
                    .Add(ImageMetadata)
                    .ToArray()
            );

            videoFields = new FieldsCollection(
                new CompositeEnumerable<FieldViewModel>()
                    .Add(VideoPicker)
                    .Add(VideoMetadata)
                    .ToArray()
            );

            // Proceed emits onNext directly and skips OnLeave, so the step advances with files
            // still picked and nothing uploaded; Stay has no action, so the user remains on the
            // screen.
            ProceedWithoutAttachmentsPrompt = new Prompt {
                Message =
                    "Your content is not uploaded yet. You need to tap 'upload', otherwise all your changes are going to be discarded. Do you want to proceed?",
                Positive = { Title = "Proceed", Action = () => onNext.OnNext() },
                Negative = { Title = "Stay on this screen" }
            };

            UploadedItems = new UploadedItemsViewModel(this.postingCase, this.navigationService, Subscriptions);
            UploadButton = new TextButtonViewModel();

            MainAction = new TextButtonViewModel {
                Title = Localizer.Localize("Next"),
                Operation = Next
            };
            SaveButton = new TextButtonViewModel {
                Title = "Save".ToUpper(),
                Operation = Upload
            };
            // As(out ...) keeps a typed handle on the inner button so its visibility can be
            // toggled below, while CancelButton exposes it wrapped in a confirmation prompt.
            var asTextButton = new TextButtonViewModel {
                Title = "Cancel".ToUpper(),
                Operation = cancel
            }.As(out TextButtonViewModel cancelButton);
            CancelButton = new TextButtonWithPromptViewModel(asTextButton, new Prompt {
                Message = "Are you sure you want to cancel uploading? Attachment would be discarded."
            });
            ContinueButton = new TextButtonViewModel {
                Title = "Continue".ToUpper(),
                Operation = Next
            };
            // Starting state with nothing picked: only Continue is shown.
            SaveButton.IsVisible.OnNext(false);
            cancelButton.IsVisible.OnNext(false);
            ContinueButton.IsVisible.OnNext(true);

            ImagePicker.Value
                .TogetherWith(VideoPicker.Value)
                .Subscribe(args =>
                {
                    (var image, var video) = args;
                    // Example: image picked and video empty gives true, so Save and Cancel show
                    // and Continue hides; both empty gives false and the reverse.
                    var isVisible = !image.Equals(IFile.Empty) || !video.Equals(IFile.Empty);
                    SaveButton.IsVisible.OnNext(isVisible);
                    cancelButton.IsVisible.OnNext(isVisible);
                    ContinueButton.IsVisible.OnNext(!isVisible);
                })
                .InScopeOf(Subscriptions);
        }

        public Prompt ProceedWithoutAttachmentsPrompt { get; }

        private async Task ProcessUpload(CancellationToken ct)
        {
            // Only the selected subtab's pair is validated and saved; the other pending item and
            // its fields are left as they are.
            if (SelectedSubtab == SubTab.Image)
            {
                imageFields.Validate();
                if (imageFields.AreValid)
                {
                    // Copies the chosen file and form data into the pending image; a failed
                    // validation skips this, so nothing is attached.
                    postingImage.AttachBinaries(ImagePicker.CurrentValue);
                    postingImage.ReadDataFrom(ImageMetadata);

                    await IAsyncMethod
                        .Create(async ct =>
                        {
                            // If Save throws, the lines after it do not run, so the pending image
                            // and the filled fields survive for another try; the exception goes to
                            // the outer FailSafe wrapper.
                            await postingImage.Save().HandleUnauthorized().WithLogging(null).InvokeAsync(ct);
                            logger.Debug("Add image request performed.");
                            // A new pending image replaces the saved one, so the next upload
                            // creates a separate entry.
                            postingImage = postingCase.Images.New();
                            imageFields.ResetAll();
                        })
                        .FailSafe()
                        .WithLogging(null)
                        .InvokeAsync(ct);
                }
                else
                {
                    logger.Debug("Final image validation failed.");
                }
            }
            else
            {
                // Mirrors the image branch using the video picker, form and pending video.
                videoFields.Validate();
                if (videoFields.AreValid)
                {
                    postingVideo.AttachBinaries(VideoPicker.CurrentValue);
                    postingVideo.ReadDataFrom(VideoMetadata);

                    await IAsyncMethod
                        .Create(async ct =>
                        {
                            await postingVideo.Save().HandleUnauthorized().WithLogging(null).InvokeAsync(ct);
                            logger.Debug("Add video request performed.");
                            postingVideo = postingCase.Videos.New();
                            videoFields.ResetAll();
                        })
                        .FailSafe()
                        .WithLogging(null)
                        .InvokeAsync(ct);
                }
                else
                {
                    logger.Debug("Final video validation failed.");
                }
            }
        }

        /// <summary>
        /// Clears both pairs whatever the subtab; the pending items themselves are not replaced.
        /// </summary>
        private async Task ProcessCancel(CancellationToken ct)
        {
            imageFields.ResetAll();
            videoFields.ResetAll();
        }

        /// <summary>
        /// Advances only when OnLeave returns true, meaning both pickers are empty.
        /// </summary>
        private async Task ProcessNext(CancellationToken ct)
        {
            if (await OnLeave(ct))
            {
                onNext.OnNext();
            }
        }

        /* IStepViewModel implementation */

        public ISubject<bool> IsCompleted => isCompleted;

        public IObservable<Unit> OnNext => onNext;

        public IAsyncOperation Next { get; }

        public TextButtonViewModel MainAction { get; }
        public TextButtonViewModel SaveButton { get; }
        public ITextButtonViewModel CancelButton { get; }
        public TextButtonViewModel ContinueButton { get; }


        public IAsyncOperation Upload { get; }
        public TextButtonViewModel UploadButton { get; }

        public SubTab SelectedSubtab { get; set; }

        public FilePickerWithEditingViewModel ImagePicker { get; set; }
        public FilePickerWithEditingViewModel VideoPicker { get; set; }
        public VideoMetadataFormViewModel VideoMetadata { get; }
        public ImageMetadataFormViewModel ImageMetadata { get; }
        public UploadedItemsViewModel UploadedItems { get; }
        /// <summary>
        /// Marks the step completed without emitting onNext, so completion and advancing stay
        /// separate signals.
        /// </summary>
        public void Complete()
        {
            isCompleted.OnNext(true);
        }

        /// <summary>
        /// Example: an image is picked but not uploaded, so the prompt is shown and false is
        /// returned, and ProcessNext does not emit; with both pickers empty it returns true.
        /// </summary>
        public async Task<bool> OnLeave(CancellationToken ct)
        {
            if (ImagePicker.CurrentValue != IFile.Empty || VideoPicker.CurrentValue != IFile.Empty)
            {
                ProceedWithoutAttachmentsPrompt.Show(alertPresenter);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tags this step for analytics under the edit-case-attachments screen identifier.
        /// </summary>
        public Screen GetScreenInfo()
        {
            return new Screen(Nornetix.Core.Infrastructure.Resources.Analytics.EditCaseAttachments);
        }
    }
}
