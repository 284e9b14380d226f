/*
 * A form field that holds a picked video, starting at IVideo.Empty. It can open the video editor
 * and take the edited file back as its new value.
 */
using System;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply;

public class VideoPickerViewModel : FieldViewModel<IVideo>
{
    private readonly CompositeDisposable subscriptions;
    private readonly INavigationService navigationService;

    public VideoPickerViewModel(CompositeDisposable subscriptions, INavigationService navigationService)
        : base(IVideo.Empty)
    {
        this.subscriptions = subscriptions;
        this.navigationService = navigationService;
    }

    public void Edit()
    {
        // Does nothing while no video is picked. Otherwise the current video is treated as a file
        // path and opened in the editor.
        if (CurrentValue != null && CurrentValue != IVideo.Empty)
        {
            navigationService.Push<VideoEditorViewModel>(
                new VideoEditorViewModel.Parameters
                {
                    HasParameters = true,
                    VideoPath = CurrentValue.CastTo<IFilePath>().Value
                }.As(out var parameters));
            // The parameters captured by As are the same instance given to the editor, so each
            // processed path it emits replaces the field value. Each call to Edit adds another
            // subscription to the shared scope.
            parameters.Result.Subscribe(processedVideoPath =>
            {
                Set(new VideoFromPath(processedVideoPath));
            }).InScopeOf(subscriptions);
        }
    }
}
