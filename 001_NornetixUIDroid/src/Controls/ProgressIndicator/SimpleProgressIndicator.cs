using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using AndroidX.AppCompat.Widget;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Framework;

namespace Nornetix.UI.Droid.Controls.ProgressIndicator;

/// <summary>
/// A round badge showing its text inside a ring coloured by the progress value.
/// </summary>
public class SimpleProgressIndicator : AppCompatTextView
{
    private readonly GradientDrawable ring = new GradientDrawable();
    private IProgressColors progressColors;
    private int? value;

    public SimpleProgressIndicator(Context context) : base(context)
    {
        Initialize();
    }

    public SimpleProgressIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
    {
        Initialize();
    }

    public IProgressColors ProgressColors
    {
        get => progressColors;
        set
        {
            progressColors = value;
            Refresh();
        }
    }

    public int? Value
    {
        get => value;
        set
        {
            this.value = value;
            Refresh();
        }
    }

    private void Initialize()
    {
        ring.SetShape(ShapeType.Oval);
        Background = ring;
        Gravity = Android.Views.GravityFlags.Center;
    }

    private void Refresh()
    {
        if (progressColors == null)
            return;

        var color = progressColors.GetProgressColor(value).HexAsColor();
        ring.SetStroke(Context.GetPx(2), color);
        SetTextColor(color);
    }
}
