/*
 * Shows one drawable centred in a relative layout and lets callers change its size, scale type,
 * tint and image after construction. BindWith ties the view to a ButtonViewModel. It first
 * snapshots the current tint and background. Whenever IsEnabled turns false it switches to the
 * MessageDisabled look, and when IsEnabled turns true it restores the snapshot. Clicks run the
 * operation only while the view is enabled. Style the view before BindWith, because a tint set
 * afterwards is overwritten by the snapshot on the next enabled change.
 */
using System.Reactive.Disposables;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Styles;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting.Colors;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Styles;
using Nornetix.UI.Droid.Extensions;
using Android.Widget;
using static Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters.RelativeLayoutParameters;
using static Nornetix.UI.Droid.Helpers.DevicePointExtensions;
using Android.Views;
using Android.Content;
using Nornetix.CrossCutting.Extensions;
using Android.Graphics.Drawables;
using System;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Controls.PollsControls;

public class IconView : RelativeLayout
{
    private readonly AppCompatImageView image;
    /// <summary>
    /// Holds the last tint set through TintColor, so ImageName can reapply it to a new image.
    /// </summary>
    private Color originTint;
    private Color tint;
    private Drawable background;

    public IconView(Context context, int resource, int iconSize = 32) : base(context)
    {
        image = new AppCompatImageView(context);
        image.SetImageResource(resource);
        image.SetScaleType(ImageView.ScaleType.Center);
        image.AddInto(this, x => x.Width(iconSize.Dp()).Height(iconSize.Dp()).CenterInParent());
    }

    public AppCompatImageView Image => image;
    public ImageView.ScaleType ScaleType
    {
        set => image.SetScaleType(value);
    }
    public DevicePoint IconSize
    {
        set
        {
            // Assigning fresh layout params drops the old ones, so CenterInParent must be repeated
            // here. RequestLayout makes the new size take effect.
            image.LayoutParameters = (RelativeLayout.LayoutParams)Begin().Width(value).Height(value).CenterInParent();
            this.RequestLayout();
        }
    }
    public Color TintColor
    {
        set
        {
            image.SetColorFilter(value.AndroidColor());
            originTint = value;
        }
    }
    public int ImageName
    {
        set
        {
            image.SetImageResource(value);
            // Reapplies the filter with originTint so the swapped image keeps the last tint.
            image.SetColorFilter(originTint.AndroidColor());
        }
    }

    public IconView ApplyStyle(ButtonStyle style)
    {
        if (style.FontColor.HasValue)
        {
            TintColor = style.FontColor.Value;
        }
        this.CastTo<View>().ApplyStyle(style);
        return this;
    }

    public IconView BindWith(ButtonViewModel vm, CompositeDisposable subscriptions)
    {
        tint = originTint;
        background = this.Background;
        vm.IsEnabled
            .Subscribe(isEnabled =>
            {
                if (isEnabled)
                {
                    TintColor = tint;
                    this.Background = background;
                }
                else
                {
                    // Setting TintColor here also overwrites originTint. An ImageName change made
                    // while disabled therefore gets the disabled colour.
                    TintColor = ButtonStyle.MessageDisabled.FontColor.Value;
                    this.Background = ButtonStyle.MessageDisabled.ExtractDrawable();
                }
            })
            .InScopeOf(subscriptions);

        if (vm.HasAction)
        {
            this.ObserveClick()
                .Subscribe(x =>
                {
                    // The click stream stays subscribed while the view is disabled, so the enabled
                    // state is checked again at click time.
                    if(vm.IsEnabled.Value)
                        vm.Operation!.Run();
                })
                .InScopeOf(subscriptions);
        }

        return this;
    }
}
