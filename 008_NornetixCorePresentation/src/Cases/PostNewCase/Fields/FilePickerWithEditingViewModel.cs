/*
 * A file-picker field that sends a picked image or video to an editor screen and stores the edited
 * result as the field's value. Each edit pushes an editor view model with a parameters object and
 * subscribes to that object's Result. Every emitted result is prepared for uploading into the
 * current FolderPath and passed to Set.
 */
using System;
using System.Reactive.Disposables;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using SkiaSharp;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Fields;

/// <summary>
/// A view model for file pickers that lets the user edit a picked image or video before uploading.
/// </summary>
public class FilePickerWithEditingViewModel : FilePickerViewModel
{
    private readonly CompositeDisposable subscriptions;
    private readonly IFileUploadService fileUploadService;
    private readonly INavigationService navigationService;

    /// <inheritdoc />
    public FilePickerWithEditingViewModel(CompositeDisposable subscriptions, IFileUploadService fileUploadService,
        INavigationService navigationService)
    {
        this.subscriptions = subscriptions;
        this.fileUploadService = fileUploadService;
        this.navigationService = navigationService;
    }

    /// <summary>
    /// Each call adds a new subscription to the shared CompositeDisposable, which lives until the
    /// caller disposes it.
    /// </summary>
    public void EditImage(SKBitmap bitmap)
    {
        navigationService.Push<ImageEditorViewModel>(new ImageEditorViewModel.Parameters
            {
                HasParameters = true,
                Image = bitmap
            }.As(out var pictureParams));

        // FolderPath is read when the editor emits a result, not when the edit starts.
        pictureParams.Result
            .Subscribe(b =>
            {
                // Set ignores nulls, marks the field changed and may validate.
                Set(fileUploadService.PrepareForUploading(new ImageFromSkiaSharp(b), FolderPath));
            })
            .InScopeOf(subscriptions);
    }

    public void EditVideo(string videoPath)
    {
        // Blank or null paths open no editor.
        if (videoPath.IsNullOrWhiteSpaceString())
        {
            return;
        }
        
        navigationService.Push<VideoEditorViewModel>(new VideoEditorViewModel.Parameters
            {
                HasParameters = true,
                VideoPath = videoPath
            }.As(out var videoParams));

        videoParams.Result
            .Subscribe(processedVideoPath =>
            {
                // Handled the same way as an edited image, wrapped as a video from the path.
                Set(fileUploadService.PrepareForUploading(new VideoFromPath(processedVideoPath), FolderPath));
            })
            .InScopeOf(subscriptions);
    }
}
