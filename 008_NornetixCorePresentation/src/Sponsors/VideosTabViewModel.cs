/*
 * Lists a sponsor's videos as a paged collection, fed by the video service from a link set after
 * construction. Pages come back empty while no link is set. SetListingUrl stores the link, resets
 * the list and reloads at once only when the tab is active; otherwise loading begins when the tab
 * starts.
 */
using System;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Sponsors;

public class VideosTabViewModel : ViewModel
{
    public VideosTabViewModel(IVideoService videoService)
    {
        Videos = InfiniteCollection.PagedEx(async (options, ct) =>
        {
            if (link != null)
            {
                return await videoService.List(link, options, ct).ConfigureAwait(false);
            }
            else
            {
                return TakeResult.Empty<VideoBrief>();
            }
        });
    }

    public InfiniteCollectionEx<VideoBrief> Videos { get; }

    internal void SetListingUrl(Uri? uri)
    {
        link = uri != null ? new(uri.ToString()) : null;

        Videos.Reset();

        if (IsActive)
        {
            Videos.TriggerLoadingIfNeeded();
        }
    }

    protected override void OnStart()
    {
        Videos.TriggerLoadingIfNeeded();
    }

    private ResourceLink? link;
}
