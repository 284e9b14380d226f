/*
 * A blank spacer view whose minimum height and width both follow a device-point value; the
 * standard Android view constructors pass through to the base unchanged.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts;

public class SpaceView : View
{
    private DevicePoint predefinedHeight;

    /// <summary>
    /// Handle constructor lets the runtime wrap an existing Java instance.
    /// </summary>
    protected SpaceView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    public SpaceView(Context context) : base(context)
    {
    }

    public SpaceView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
    }

    public SpaceView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
    {
    }

    public SpaceView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs,
        defStyleAttr, defStyleRes)
    {
    }

    public DevicePoint PredefinedHeight
    {
        get => predefinedHeight;
        set
        {
            predefinedHeight = value;
            // The same pixel value sets both minimums, so a spacer is at least as wide as it is
            // tall; only minimums change, so a parent may still make it larger.
            SetMinimumHeight(value.Px);
            SetMinimumWidth(value.Px);
        }
    }
}
