/*
 * Collects the pending non-custom videos of an attachments editor into one
 * AttachedVideoReferences, sends it with a single call and sets their State to match the outcome;
 * custom videos are not touched here.
 */
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Extensions;

namespace Nornetix.Core.Presentation.Messages.Chat.Reply.Models.SendReply;

/// <summary>
/// Sends all non-custom videos in one call, grouped into Quatavia, Vimeo and Youtube lists. Each
/// video lands only in the lists where its field is not null.
/// </summary>
public class AttachNotAttachedVideoReferences : IAsyncMethod
{
    private readonly AttachmentsEditorViewModel viewModel;
    private readonly Func<AttachedVideoReferences, Task> attach;

    public AttachNotAttachedVideoReferences(
        AttachmentsEditorViewModel viewModel,
        Func<AttachedVideoReferences, Task> attach)
    {
        this.viewModel = viewModel;
        this.attach = attach;
    }
    
    public async Task InvokeAsync(CancellationToken ct)
    {
        var notUploadedVideos =
            viewModel.Videos.SelfOrEmpty()
                .Where(x => x.State.GetOrDefault() != UploadingState.Done)
                .ToArray();

        // No call is made when every pending video is custom, even though pending custom videos
        // exist.
        if (notUploadedVideos.Any(x => x.IsCustom == false))
        {
            var videoReferences = notUploadedVideos.Where(x => !x.IsCustom).ToList();
            try
            {
                // This is built inside the try, so a Quatavia Id that int.Parse rejects ends in
                // Error for the whole batch without attach being called. Example: a Youtube video
                // and a Quatavia video with Id "42" give Quatavia [42], an empty Vimeo list and
                // one Youtube entry.
                var attachedVideoReferences = new AttachedVideoReferences()
                {
                    Quatavia = videoReferences
                        .Select(x => x.Video.QuataviaVideo)
                        .Where(x => x != null)
                        .Select(x => int.Parse(x.Id))
                        .ToArray(),
                    Vimeo = videoReferences
                        .Select(x => x.Video.VimeoVideo)
                        .Where(x => x != null)
                        .ToArray(),
                    Youtube = videoReferences
                        .Select(x => x.Video.YoutubeVideo)
                        .Where(x => x != null)
                        .ToArray(),
                };
                await attach(attachedVideoReferences);
                // Each sent video becomes Done, including one whose three fields are all null and
                // so appears in no list.
                videoReferences.ForEach(x => x.State.OnNext(UploadingState.Done));
            }
            catch (Exception e)
            {
                videoReferences.ForEach(x => x.State.OnNext(UploadingState.Error));
            }
        }
    }
}
