/*
 * Banner that shows an event's background image, background color and logo, and collapses when
 * there is no event. Initialize inflates the merge layout and caches the two image views, which
 * SetEvent updates on each call.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Bumptech.Glide;
using Nornetix.CrossCutting.Colors;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework;
using Event = Nornetix.Core.Data.Events.Event;

namespace Nornetix.UI.Droid.Features.Events;

public class TopBannerView : ConstraintLayout
{
    public TopBannerView(Context context) : base(context)
    {
        Initialize(context, null);
    }

    public TopBannerView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
        Initialize(context, attrs);
    }

    private ImageView backgroundView;
    private ImageView logoView;
    
    public void SetEvent(Event? @event)
    {                   
        // A null event collapses the background to zero height and hides the logo; otherwise the
        // height is 80 converted through GetPx. A missing or unparseable BackgroundColor falls
        // back to transparent. Glide is still asked to load for a null event, with a null URL.
        backgroundView.LayoutParameters!.Height = @event == null ? 0 : Context.GetPx(80);
        backgroundView.SetBackgroundColor(
            Color.TryParseHtmlColorHexString(@event?.BackgroundColor, out var color) 
                ? color.AndroidColor() 
                : Android.Graphics.Color.Transparent);
        logoView.SetVisibleOrGone(@event != null);
        Glide.With(this).Load(@event?.BackgroundUrl).Into(backgroundView);
        Glide.With(this).Load(@event?.LogoUrl).Into(logoView);
    }

    private void Initialize(Context context, IAttributeSet? attrs)
    {                      
        View.Inflate(Context, Resource.Layout.merge_event_banner, this);
        
        backgroundView = FindViewById<ImageView>(Resource.Id.background)!;
        logoView = FindViewById<ImageView>(Resource.Id.logo)!;
    }
}
