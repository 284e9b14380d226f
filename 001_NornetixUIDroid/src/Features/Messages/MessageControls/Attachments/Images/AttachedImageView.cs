/*
 * Shows a picked image as a 192 dp high preview with a loading overlay, and starts editing when
 * tapped. The busy flag shows the overlay and blanks the image. Each new non-empty image is
 * decoded and downscaled off the UI thread and then displayed, with the overlay shown while that
 * runs. Every subscription ends with the passed CompositeDisposable.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using JetBrains.Annotations;
using Nornetix.Core.Presentation.Cases.PostNewCase.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.Core.Presentation.Messages.Chat.PlatformBinaries;
using Nornetix.Core.Presentation.Messages.Chat.Reply;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.VideoEditor.Utils;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Nornetix.UI.Droid.Features.Messages.MessageControls.Attachments.Images;

public class AttachedImageView : RelativeLayout
{
    private readonly UploadedAttachmentStyle style = UploadedAttachmentStyle.Default;

    public AttachedImageView(
        [NotNull] Context context,
        AttacheableImageViewModel item,
        CompositeDisposable subscriptions) : base(context)
    {
        var image = new AppCompatImageView(context);
        image.ApplyStyle(style.Image);
        image.SetScaleType(ImageView.ScaleType.FitCenter);
        image.AddInto(this,
            x => x.WidthOfParent().Height(192.Dp()));        
        // Added after the image, so it draws on top of it and covers the whole view.
        var loader = new FullScreenBlockLoadingView(context, 0.3f)
            .AddInto(this, x => x.WidthOfParent().HeightOfParent());

        item.IsBusy
            .ObserveOnMainThread()
            .Subscribe(isBusy =>
            {
                loader.Visibility = isBusy ? ViewStates.Visible : ViewStates.Gone;
                
                // Blanking on busy keeps a stale picture from showing while a new one is pending.
                if (isBusy)
                {
                    image.SetImageDrawable(new ColorDrawable(Color.Transparent));
                }
            })
            .InScopeOf(subscriptions);

        loader.BindVisibility(item.IsBusy.ObserveOnMainThread(), subscriptions);
        
        item.Image
            .DistinctUntilChanged()
            .Where(x => x != IImage.Empty)
            .ObserveOnMainThread()
            .Subscribe(async (item) =>
            {
                loader.Visibility = ViewStates.Visible;
                
                try
                {
                    // Decoding runs on a worker thread. The bitmap is scaled against 192 dp
                    // converted to pixels, the slot's height, and keeps its aspect ratio.
                    var b = await Task.Run(() => new ScaledBitmapMaintainingAspectRatio(new BitmapFromPath(new PathForImage(item).Value),
                        192.Dp().Px).Bitmap);
                    
                    image.SetImageBitmap(b);
                } 
                catch (Exception)
                {
                    // An unreadable image leaves the view empty instead of ending the app.
                    image.SetImageDrawable(new ColorDrawable(Color.Transparent));
                }
                finally
                {
                    // Runs on success and failure alike, so every decode attempt ends with the
                    // overlay hidden.
                    loader.Visibility = ViewStates.Gone;    
                }
            })
            .InScopeOf(subscriptions);
            

        // A tap on this view asks the view model to edit the attachment.
        this
            .ObserveClick()
            .Subscribe(a => item.Edit())
            .InScopeOf(subscriptions);
    }
}
