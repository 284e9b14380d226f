/*
 * Lets the user pick one or several videos to attach, from Quatavia, YouTube or Vimeo search, or
 * by uploading a video with a title and description. The constructor wires each search field's
 * value stream. A single pick sends one VideoReference to callback, and a multiselect sends an
 * array to selectManyCallback. Both then navigate back. Initialize supplies the two callbacks
 * after construction. The lambdas read the callback fields at the moment a value arrives, so
 * callbacks set later still take effect. Upload goes through the Attach button, which validates
 * the three fields before reporting.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Validation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using System;
using System.Linq;
using System.Reactive.Linq;
using Nornetix.Core.Presentation.Messages.Chat.Reply;

namespace Nornetix.Core.Presentation.Cases.PostNewCase;

public class AddVideoViewModel : ReactiveViewModel, IHasInitializer<AddVideoViewModel.Parameters>, ITrackable
{
        /// <summary>
        /// No-op defaults keep a selection made before Initialize from throwing; it is reported to
        /// nobody.
        /// </summary>
        Action<VideoReference> callback = _ => { };
        Action<VideoReference[]> selectManyCallback = _ => { };

        public LifeSearchFieldViewModel<Nornetix.Core.Data.Videos.VideoBrief> QuataviaVideo { get; }
        
        public MultiselectLifeSearchFieldViewModel<Nornetix.Core.Data.Videos.VideoBrief> MultiselectQuataviaVideo { get; }

        public EditTextFieldViewModel CustomVideoTitle { get; set; } = new("")
        {
            Title = Localizer.Localize("Title"),
            ValidationRules = { new FieldIsRequiredRule() }
        };

        public EditTextFieldViewModel Description { get; set; } = new("")
        {
            Title = Localizer.Localize("Description"),
            ValidationRules = { new FieldIsRequiredRule() }
        };

        public LifeSearchFieldViewModel<ExternalVideoDetails> YoutubeVideo { get; }

        public MultiselectLifeSearchFieldViewModel<ExternalVideoDetails> MultiselectYoutubeVideo { get; }

        public LifeSearchFieldViewModel<ExternalVideoDetails> VimeoVideo { get; }

        public MultiselectLifeSearchFieldViewModel<ExternalVideoDetails> MultiselectVimeoVideo { get; }

        public AddVideoViewModel(INavigationService navigation)
        {
            // Single-select field; its search results come from OrthoVideoSearchAdapter.
            QuataviaVideo = new LifeSearchFieldViewModel<Nornetix.Core.Data.Videos.VideoBrief>
            {
                Title = Localizer.Localize("Quatavia"),
                Adapter = new OrthoVideoSearchAdapter()
            };

            // Undefined is the field's empty state and is skipped. DistinctUntilChanged stops the
            // same video from being reported twice in a row. Only the QuataviaVideo member of the
            // VideoReference is set.
            QuataviaVideo.Value
                .Where(video => video != Nornetix.Core.Data.Videos.VideoBrief.Undefined)
                .DistinctUntilChanged()
                .Subscribe(video =>
                {
                    callback(new VideoReference() { QuataviaVideo = video });

                    navigation.Back();
                })
                .InScopeOf(Subscriptions);

            // The multiselect wraps its own inner search field, separate from QuataviaVideo, and
            // shares this view model's Subscriptions.
            MultiselectQuataviaVideo = new MultiselectLifeSearchFieldViewModel<Nornetix.Core.Data.Videos.VideoBrief>(
                new LifeSearchFieldViewModel<Nornetix.Core.Data.Videos.VideoBrief>
                {
                    Title = Localizer.Localize("Quatavia"),
                    Adapter = new OrthoVideoSearchAdapter()
                }, Subscriptions);

            // Empty selections are dropped, so clearing the list does not report or navigate. Each
            // selected item becomes its own VideoReference; for example, two videos give an array
            // of two, each with only QuataviaVideo set.
            MultiselectQuataviaVideo.Value
                .Where(videos => videos.Any())
                .DistinctUntilChanged()
                .Subscribe(videos =>
                {
                    selectManyCallback(videos.Select(x => new VideoReference() { QuataviaVideo = x }).ToArray());

                    navigation.Back();
                })
                .InScopeOf(Subscriptions);

            YoutubeVideo = new LifeSearchFieldViewModel<ExternalVideoDetails>
            {
                Title = Localizer.Localize("Youtube"),
                Adapter = new YoutubeVideoSearchAdapter()
            };

            // Same pattern as the Quatavia field, but the selection fills only the YoutubeVideo
            // member.
            YoutubeVideo.Value
                .Where(video => video != ExternalVideoDetails.Undefined)
                .DistinctUntilChanged()
                .Subscribe(video =>
                {
                    callback(new VideoReference() { YoutubeVideo = video });

                    navigation.Back();
                })
                .InScopeOf(Subscriptions);

            MultiselectYoutubeVideo = new MultiselectLifeSearchFieldViewModel<ExternalVideoDetails>(new LifeSearchFieldViewModel<ExternalVideoDetails>
                {
                    Title = Localizer.Localize("Youtube"),
                    Adapter = new YoutubeVideoSearchAdapter()
                }, Subscriptions);

            // Each selected YouTube video becomes its own VideoReference with only YoutubeVideo
            // set.
            MultiselectYoutubeVideo.Value
                .Where(videos => videos.Any())
                .DistinctUntilChanged()
                .Subscribe(videos =>
                {
                    selectManyCallback(videos.Select(x => new VideoReference() { YoutubeVideo = x }).ToArray());

                    navigation.Back();
                })
                .InScopeOf(Subscriptions);

            VimeoVideo = new LifeSearchFieldViewModel<ExternalVideoDetails>
            {
                Title = Localizer.Localize("Vimeo"),
                Adapter = new VimeoVideoSearchAdapter()
            };

            // Same pattern again; the selection fills only the VimeoVideo member.
            VimeoVideo.Value
                .Where(video => video != ExternalVideoDetails.Undefined)
                .DistinctUntilChanged()
                .Subscribe(video =>
                {
                    callback(new VideoReference() { VimeoVideo = video });

                    navigation.Back();
                })
                .InScopeOf(Subscriptions);

            MultiselectVimeoVideo = new MultiselectLifeSearchFieldViewModel<ExternalVideoDetails>(new LifeSearchFieldViewModel<ExternalVideoDetails>
                {
                    Title = Localizer.Localize("Vimeo"),
                    Adapter = new VimeoVideoSearchAdapter()
                }, Subscriptions);

            // Each selected Vimeo video becomes its own VideoReference with only VimeoVideo set.
            MultiselectVimeoVideo.Value
                .Where(videos => videos.Any())
                .DistinctUntilChanged()
                .Subscribe(videos =>
                {
                    selectManyCallback(videos.Select(x => new VideoReference() { VimeoVideo = x }).ToArray());

                    navigation.Back();
                })
                .InScopeOf(Subscriptions);

            // The upload picker is built with this view model's Scope and the navigation service.
            UploadedVideo = new VideoPickerViewModel(Scope, navigation)
            {
                Title = "Attach"
            };

            Attach = new TextButtonViewModel()
            {
                Title = "Attach",
                Operation = new AsyncOperation(async ct =>
                {
                    // The uploaded video is validated together with both text fields, which have
                    // FieldIsRequiredRule.
                    var fieldCollection = new FieldsCollection(UploadedVideo, CustomVideoTitle, Description);
                    fieldCollection.Validate();

                    if (fieldCollection.AreValid)
                    {
                        // Only CustomVideo is set; it bundles the picked video with the entered
                        // title and description.
                        callback(new VideoReference()
                        {
                            CustomVideo = new()
                            {
                                Video = UploadedVideo.CurrentValue,
                                Description = Description.CurrentValue,
                                Title = CustomVideoTitle.CurrentValue
                            }
                        });

                        navigation.Back();
                    }
                })
            };
        }

        public string Title => "Edit Video";

        public TextButtonViewModel Attach { get; }

        public SubTab SelectedSubtab { get; set; }

        /// <summary>
        /// Names the three search sources shown as sub tabs.
        /// </summary>
        public enum SubTab
        {
            Quatavia,
            YouTube,
            Vimeo
        }

        public class Parameters : IPassByReference
        {
            public Action<VideoReference> Callback { get; set; }
            public Action<VideoReference[]> SelectManyCallback { get; set; }
        }

        public VideoPickerViewModel UploadedVideo { get; }

        /// <summary>
        /// Both callbacks are stored as given; a null one would throw when a matching selection
        /// arrives.
        /// </summary>
        public void Initialize(Parameters parameters)
        {
            callback = parameters.Callback;
            selectManyCallback = parameters.SelectManyCallback;
        }

        public void Initialize(object parameters) => Initialize(parameters.CastTo<Parameters>());

        /// <summary>
        /// Reports this screen to analytics under the AddVideo key.
        /// </summary>
        public Screen GetScreenInfo() => new(Nornetix.Core.Infrastructure.Resources.Analytics.AddVideo);
}
