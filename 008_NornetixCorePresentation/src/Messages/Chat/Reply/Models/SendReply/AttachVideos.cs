/*
 * Uploads each pending custom video in two stages. First it posts the title and description, which
 * returns a reference whose VideoId keys the second stage. Then it prepares the binary and uploads
 * it into a resource keyed by message id, comment id and that VideoId. A video becomes Done only
 * after both stages succeed. A failure in either stage marks only that video Error and moves on to
 * the next. A video that failed at the binary stage is still pending, so a later run posts its
 * metadata again.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Services;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.CrossCutting.Logging;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class AttachVideos : IAsyncMethod
{
    private readonly MessageAttachmentsViewModel viewModel;
    private readonly IApiService api;
    private readonly Nornetix.Core.BusinessLogic.ITenantProvider tenantProvider;
    private readonly MessageAttachmentsToken tokens;
    private readonly IFileUploadService fileUploadService;

    private readonly ILogger logger = ObjectFactory.Instance.Get<ILogger>();

    /// <summary>
    /// Built once for the type and used as the preparation folder for every video binary.
    /// </summary>
    static readonly IFolderPath VideoFolderPath = new FolderPath(
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Message", "UploadVideos"));

    public AttachVideos(
        MessageAttachmentsViewModel viewModel,
        IApiService api,
        Nornetix.Core.BusinessLogic.ITenantProvider tenantProvider,
        MessageAttachmentsToken tokens,
        IFileUploadService fileUploadService
    )
    {
        this.viewModel = viewModel;
        this.api = api;
        this.tenantProvider = tenantProvider;
        this.tokens = tokens;
        this.fileUploadService = fileUploadService;
    }

    public async Task InvokeAsync(CancellationToken ct)
    {
        var notUploadedVideos =
            viewModel.Videos
                .Where(x => x.State.GetOrDefault() != UploadingState.Done)
                .ToArray();

        foreach (var video in notUploadedVideos.Where(x => x.IsCustom))
        {
            // Upload video metadata
            CustomVideoReference customVideoReferences = null;
            try
            {
                customVideoReferences = await api.Messages.AttachCustomVideo(
                    tenantProvider.Current.Id,
                    tokens.MessageId,
                    tokens.CommentId,
                    new UploadableVideo()
                    {
                        Title = video.Video.CustomVideo.Title,
                        Description = video.Video.CustomVideo.Description
                    },
                    ct
                );
            }
            catch (Exception e)
            {
                // Metadata failure is logged at debug level only.
                logger.Debug($"Custom Video metadata is not uploaded. {e}");
                video.State.OnNext(UploadingState.Error);
                // Skips the binary upload, since there is no VideoId to key it without the
                // metadata reply.
                continue;
            }

            // Upload video binaries
            var videoRaw = fileUploadService.PrepareForUploading((PlatformBinaries.IVideo)video.Video.CustomVideo.Video, VideoFolderPath);
            try
            {
                await videoRaw.UploadInto(new MessageVideoResourceReference(
                    tokens.MessageId.ToString(),
                    tokens.CommentId.ToString(),
                    customVideoReferences.VideoId.ToString(),
                    tenantProvider));

                video.State.OnNext(UploadingState.Done);
            }
            catch (Exception e)
            {
                // The video is marked Error even though its metadata was already attached under
                // the returned VideoId.
                logger.Debug($"Custom Video binaries are not uploaded. {e}");
                video.State.OnNext(UploadingState.Error);
            }
        }
    }
}
