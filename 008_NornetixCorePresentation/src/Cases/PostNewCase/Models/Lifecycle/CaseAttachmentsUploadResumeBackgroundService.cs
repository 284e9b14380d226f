/*
 * Re-uploads case attachments left on disk whenever the background notification reports
 * Foreground. The folders are scanned in a fixed order: images, then case videos, then evidence
 * videos. Each file's name is parsed as the serialized resource reference that gives its upload
 * target. Uploads run one at a time on the thread pool, and each is awaited before the next
 * starts.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models.Lifecycle;

public class CaseAttachmentsUploadResumeBackgroundService
{
    private readonly IBackgroundNotification backgroundNotification;

    public CaseAttachmentsUploadResumeBackgroundService(IBackgroundNotification backgroundNotification)
    {
        this.backgroundNotification = backgroundNotification;
        // Only Foreground notices start a pass; Background notices are filtered out.
        this.backgroundNotification.ApplicationState
            .Where(state => state == IBackgroundNotification.State.Foreground)
            .Subscribe(
                _ => IAsyncMethod.Create(async () =>
                {
                    // A file named "c1_i9" uploads to case c1, image i9; evidence video names need
                    // four underscore-separated ids.
                    foreach (var filePath in IPostingCase.CaseImageFolderPath.Files)
                    {
                        var fileName = filePath.GetFileName();
                        var imageReference = new CaseImageResourceReference(fileName.Value);
                        await Task.Run(() =>
                            new ReadyToUploadFile(filePath).UploadInto(imageReference));
                    }

                    foreach (var filePath in IPostingCase.CaseVideoFolderPath.Files)
                    {
                        var fileName = filePath.GetFileName();
                        var videoReference = new CaseVideoResourceReference(fileName.Value);
                        await Task.Run(() =>
                            new ReadyToUploadFile(filePath).UploadInto(videoReference));
                    }
                    
                    foreach (var filePath in IPostingCase.CaseEvidenceVideoFolderPath.Files)
                    {
                        var fileName = filePath.GetFileName();
                        var videoReference = new CaseEvidenceVideoReference(fileName.Value);
                        await Task.Run(() =>
                            new ReadyToUploadFile(filePath).UploadInto(videoReference));
                    }
                }).FailSafe().InvokeAsync());
    }
}
