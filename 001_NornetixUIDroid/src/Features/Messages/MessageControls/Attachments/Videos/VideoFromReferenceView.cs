/*
 * Chooses a preview for a referenced video by checking the reference's sources in a fixed priority
 * order. A custom uploaded video goes first, then a Quatavia video, then Vimeo or YouTube. If none
 * is set, it shows an error block instead. Only the first matching source is shown, even when a
 * reference carries several.
 */
using Android.Content;
using Android.Widget;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.TabControls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Videos;

public class VideoFromReferenceView : RelativeLayout
{
    public VideoFromReferenceView(Context context, VideoFromReferenceViewModel viewModel, CompositeDisposable subscriptions) : base(context)
    {
        // A custom video wins over every other source, so a reference with both CustomVideo and
        // QuataviaVideo set shows only the custom preview.
        if (viewModel.Video.CustomVideo != null)
        {
            new CustomVideoView(context, viewModel.Video.CustomVideo)
                .AddInto(this, x => x
                    .WidthOfParent()
                    .HeightOfSelf());
        }
        else if (viewModel.Video.QuataviaVideo != null)
        {
            // A Quatavia video is already in the form VideoCardView binds to, so it is bound
            // without conversion.
            var video = new VideoCardView(context);
            video.Bind(viewModel.Video.QuataviaVideo);
            video.AddInto(this, x => x
                .WidthOfParent()
                .HeightOfSelf());
        }
        else if (viewModel.Video.VimeoVideo != null ||
                 viewModel.Video.YoutubeVideo != null)
        {
            var video = new VideoCardView(context);
            // Vimeo is preferred over YouTube when both are present. The branch condition
            // guarantees at least one of them is non-null, which is what the null-forgiving
            // operator relies on.
            var video1 = (viewModel.Video.VimeoVideo ?? viewModel.Video.YoutubeVideo)!;
            // External video details are converted with ToBrief before binding, so this card is
            // bound to a brief rather than to the full external details.
            video.Bind(video1.ToBrief());
            video.AddInto(this, x => x
                .WidthOfParent()
                .HeightOfSelf());
        }
        else
        {
            // The fallback is a fixed 50dp error block with a static message, and it is the only
            // branch that uses the subscriptions argument.
            new FullScreenBlockErrorView(context, new ErrorViewModel("Video preview is not supported"), subscriptions)
                .AddInto(this, x => x
                    .WidthOfParent()
                    .Height(50.Dp()));
        }
    }
}
