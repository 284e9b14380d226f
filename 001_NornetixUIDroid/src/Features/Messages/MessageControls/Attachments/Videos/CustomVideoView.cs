/*
 * Shows a custom video reference as a vertical stack: a first-frame preview image, then the title,
 * then the description. Positions come from relative-layout Below rules chained from each view to
 * the previous one.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Data.Messages;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using CustomVideoReference = Nornetix.Core.Presentation.Cases.PostNewCase.CustomVideoReference;
using Nornetix.CrossCutting.Extensions;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Helpers;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Utils;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Videos;

public class CustomVideoView : RelativeLayout
{
    /// <summary>
    /// One shared default style instance supplies the image and text styling for every child view.
    /// </summary>
    private readonly UploadedAttachmentStyle style = UploadedAttachmentStyle.Default;

    public CustomVideoView(Context context, CustomVideoReference item) : base(context)
    {
        var image = new AppCompatImageView(context);
        image.ApplyStyle(this.style.Image);
        image.SetScaleType(ImageView.ScaleType.FitCenter);
        // The preview fills the parent's width at a fixed 192dp height; FitCenter scales the frame
        // to fit inside that box without cropping.
        image.AddInto(this, x => x
            .WidthOfParent()
            .Height(192.Dp()));
        // The first frame is taken from the video's file path inside the constructor, so the
        // item's Video must be usable as an IFilePath when the view is created.
        image.SetImageBitmap(new FirstFrameBitmapUsingRetriever(item.Video.CastTo<IFilePath>().Value).Bitmap);

        var title = new AppCompatTextView(context);
        title.ApplyStyle(this.style.Title);
        // Below(image) puts the 18dp-high title under the preview; its width follows its own
        // content.
        title.AddInto(this, x => x
            .WidthOfSelf()
            .Height(18.Dp())
            .Below(image));
        title.Text = item.Title;

        var description = new AppCompatTextView(context);
        description.ApplyStyle(this.style.Title);
        // Below(title) puts the description under the title, completing the chain image → title →
        // description.
        description.AddInto(this, x => x
            .WidthOfSelf()
            .Height(18.Dp())
            .Below(title));
        description.Text = item.Description;
    }
}
