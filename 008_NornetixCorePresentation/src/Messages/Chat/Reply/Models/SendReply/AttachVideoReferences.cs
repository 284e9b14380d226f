/*
 * Sends the pending videos that are not custom as one set of references grouped by provider, in a
 * single API call. Each provider's list takes the non-null reference of that kind from each video,
 * so a video carrying two kinds appears in both lists. The outcome is all or nothing: every sent
 * video becomes Done on success, or Error on any exception. Custom videos are left for
 * AttachVideos.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

public class AttachVideoReferences : IAsyncMethod
{
    private readonly MessageAttachmentsViewModel viewModel;
    private readonly Core.BusinessLogic.ITenantProvider tenantProvider;
    private readonly IApiService api;
    private readonly MessageAttachmentsToken tokens;

    public AttachVideoReferences(
        MessageAttachmentsViewModel viewModel,
        Core.BusinessLogic.ITenantProvider tenantProvider,
        IApiService api,
        MessageAttachmentsToken tokens
    )
    {
        this.viewModel = viewModel;
        this.tenantProvider = tenantProvider;
        this.api = api;
        this.tokens = tokens;
    }

    public async Task InvokeAsync(CancellationToken ct)
    {
        var notUploadedVideos =
            viewModel.Videos
                .SelfOrEmpty()
                .Where(x => x.State.GetOrDefault() != UploadingState.Done)
                .ToArray();

        if (notUploadedVideos.Any(x => !x.IsCustom))
        {
            // Example: for pending [A with YoutubeVideo, custom B, C with QuataviaVideo id "42"],
            // this keeps A and C, giving Youtube=[A's video], Quatavia=[42] and an empty Vimeo.
            var videoReferences = notUploadedVideos.Where(x => !x.IsCustom).ToList();
            try
            {
                // int.Parse runs inside the try block, so a Quatavia id that is not a number
                // throws FormatException and marks every video in the batch Error, not just that
                // one.
                var references = new AttachedVideoReferences()
                {
                    Quatavia = videoReferences
                        .Select(x => x.Video.QuataviaVideo)
                        .Where(x => x != null)
                        .Select(x => int.Parse(x.Id))
                        .ToArray(),

                    Vimeo = videoReferences.Select(x => x.Video.VimeoVideo)
                        .Where(x => x != null)
                        .ToArray(),

                    Youtube = videoReferences.Select(x => x.Video.YoutubeVideo)
                        .Where(x => x != null)
                        .ToArray()
                };

                await api.Messages.AttachVideoReferences(
                    tenantProvider.Current.Id,
                    tokens.MessageId,
                    tokens.CommentId,
                    references,
                    ct
                );

                videoReferences.ForEach(x => x.State.OnNext(UploadingState.Done));
            }
            catch (Exception)
            {
                videoReferences.ForEach(x => x.State.OnNext(UploadingState.Error));
            }
        }
    }
}
