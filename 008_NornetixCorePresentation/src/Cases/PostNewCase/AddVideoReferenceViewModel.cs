/*
 * Lets the user choose one video source and hands the result to a caller's callback as a
 * VideoReference with exactly one source filled. Each of the three search fields feeds its own
 * subscription, which drops the field's undefined value and repeats of the same pick before
 * calling back. The upload path instead waits for the Upload button. It validates the picked
 * video, title and description together, and only when all of them pass does it call back and go
 * back. Initialize replaces the callback, so it must run before a pick is meant to reach the
 * caller.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using System;
using System.Reactive.Linq;
using Nornetix.Core.Presentation.Messages.Chat.Reply;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

/// <summary>
/// Adds one video reference: a library, YouTube or Vimeo video picked by search, or an uploaded
/// video with its title and description. The reference goes to the callback given in Initialize,
/// and then the screen closes.
/// </summary>
public class AddVideoReferenceViewModel : ReactiveViewModel, IHasInitializer<AddVideoReferenceViewModel.Parameters>
{
        readonly INavigationService navigation;

        /// <summary>
        /// No-op default keeps a selection made before Initialize from throwing.
        /// </summary>
        Action<VideoReference> callback = _ => { };

        public LifeSearchFieldViewModel<Nornetix.Core.Data.Videos.VideoBrief> QuataviaVideo { get; }

        public LifeSearchFieldViewModel<ExternalVideoDetails> YoutubeVideo { get; }

        public LifeSearchFieldViewModel<ExternalVideoDetails> VimeoVideo { get; }

        public VideoPickerViewModel UploadedVideo { get; }

        public EditTextFieldViewModel Title { get; } = new("")
        {
            Title = Localizer.Localize("Title"),
            ValidationRules = { new FieldIsRequiredRule() }
        };

        public EditTextFieldViewModel Description { get; } = new("")
        {
            Title = Localizer.Localize("Description"),
            ValidationRules = { new FieldIsRequiredRule() }
        };

        public TextButtonViewModel Upload { get; }

        public AddVideoReferenceViewModel(INavigationService navigation)
        {
            this.navigation = navigation;

            QuataviaVideo = new LifeSearchFieldViewModel<Nornetix.Core.Data.Videos.VideoBrief>
            {
                Title = Localizer.Localize("Quatavia"),
                Adapter = new OrthoVideoSearchAdapter()
            };

            // Undefined is the field's empty value and is skipped; the screen itself closes
            // through the search view once a value is set.
            QuataviaVideo.Value
                .Where(video => video != Nornetix.Core.Data.Videos.VideoBrief.Undefined)
                .DistinctUntilChanged()
                .Subscribe(video => callback(new VideoReference() { QuataviaVideo = video }))
                .InScopeOf(Subscriptions);

            YoutubeVideo = new LifeSearchFieldViewModel<ExternalVideoDetails>
            {
                Title = Localizer.Localize("Youtube"),
                Adapter = new YoutubeVideoSearchAdapter()
            };

            // This uses the same chain as the library field. DistinctUntilChanged stops the same
            // video from calling back twice in a row, but picking a different video later calls
            // back again.
            YoutubeVideo.Value
                .Where(video => video != ExternalVideoDetails.Undefined)
                .DistinctUntilChanged()
                .Subscribe(video => callback(new VideoReference() { YoutubeVideo = video }))
                .InScopeOf(Subscriptions);

            VimeoVideo = new LifeSearchFieldViewModel<ExternalVideoDetails>
            {
                Title = Localizer.Localize("Vimeo"),
                Adapter = new VimeoVideoSearchAdapter()
            };

            // YouTube and Vimeo share ExternalVideoDetails and its Undefined value. Each
            // subscription puts the details into its own property, so the field that emitted them
            // decides which source the reference names.
            VimeoVideo.Value
                .Where(video => video != ExternalVideoDetails.Undefined)
                .DistinctUntilChanged()
                .Subscribe(video => callback(new VideoReference() { VimeoVideo = video }))
                .InScopeOf(Subscriptions);

            // The picker gets this view model's Subscriptions collection and the same navigation
            // service.
            UploadedVideo = new VideoPickerViewModel(Subscriptions, navigation)
            {
                Title = "Upload"
            };

            Upload = new TextButtonViewModel()
            {
                Title = "Upload",
                Operation = new AsyncOperation(async ct =>
                {
                    // Nothing is reported and the screen stays open until the video, its title
                    // and description are valid.
                    var fieldCollection = new FieldsCollection(UploadedVideo, Title, Description);
                    // Validate must run before AreValid is read. The FieldsCollection wraps the
                    // three fields just for this check and is built again on every press.
                    fieldCollection.Validate();

                    if (fieldCollection.AreValid)
                    {
                        callback(new VideoReference()
                        {
                            CustomVideo = new()
                            {
                                Video = UploadedVideo.CurrentValue,
                                Description = Description.CurrentValue,
                                Title = Title.CurrentValue
                            }
                        });

                        // Close runs only after the callback returns, so the caller already holds
                        // the reference when the screen goes back.
                        Close();
                    }
                })
            };
        }

        /// <summary>
        /// Goes back one screen through the navigation service.
        /// </summary>
        public void Close() => navigation.Back();

        /// <summary>
        /// Initialize stores Callback exactly as given and replaces the no-op default, so Callback
        /// needs to be set.
        /// </summary>
        public class Parameters : IPassByReference
        {
            public Action<VideoReference> Callback { get; set; }
        }

        public void Initialize(Parameters parameters)
        {
            callback = parameters.Callback;
        }

        /// <summary>
        /// The untyped overload casts with CastTo and forwards, so both paths store the callback
        /// the same way.
        /// </summary>
        public void Initialize(object parameters) => Initialize(parameters.CastTo<Parameters>());
}
