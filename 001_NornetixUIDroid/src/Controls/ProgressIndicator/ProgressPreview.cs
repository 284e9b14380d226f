using Android.Content;
using Android.Util;
using Android.Views;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Controls.ProgressIndicator;

/// <summary>
/// A strip filled with the colour of the progress value, previewing a row's progress.
/// </summary>
public class ProgressPreview : View
{
    private IProgressColors progressColors;
    private int? value;

    public ProgressPreview(Context context) : base(context)
    {
    }

    public ProgressPreview(Context context, IAttributeSet attrs) : base(context, attrs)
    {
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

    private void Refresh()
    {
        if (progressColors != null)
            SetBackgroundColor(progressColors.GetProgressColor(value).HexAsColor());
    }
}
