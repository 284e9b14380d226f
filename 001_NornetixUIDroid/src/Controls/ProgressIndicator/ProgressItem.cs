using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Nornetix.UI.Droid.Framework.Drawables;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Controls.ProgressIndicator;

/// <summary>
/// A circular progress of size dp: the Normal ring as the track, the Selected arc as the progress
/// (0..100) and the value in percent in the middle. Fill puts it into a layout.
/// </summary>
public class ProgressItem
{
    private readonly float size;
    private readonly ProgressBar bar;
    private int progress;

    public ProgressItem(Context context, float size, int progress)
    {
        this.size = size;
        Normal = new ArcDrawable(-90f, 360f, 4.Dp().Px) { Color = Color.ParseColor("#E1E1E1") };
        Selected = new ArcDrawable(-90f, 360f, 4.Dp().Px) { Color = Color.ParseColor("#4CAF50") };
        bar = new ProgressBar(context, null, Android.Resource.Attribute.ProgressBarStyleHorizontal)
        {
            ProgressDrawable = DrawableFactory.ProgressBar(Normal, Selected),
            Max = 100,
        };
        ValueLabel = new AppCompatTextView(context) { Gravity = GravityFlags.Center };
        Progress = progress;
    }

    public ArcDrawable Normal { get; }

    public ArcDrawable Selected { get; }

    public TextView ValueLabel { get; }

    public int Progress
    {
        get => progress;
        set
        {
            progress = value;
            bar.Progress = value;
            Selected.SetLevel(value * 100);
            ValueLabel.Text = $"{value}%";
        }
    }

    public void Fill(ViewGroup layout)
    {
        var px = size.Dp().Px;
        layout.AddView(bar, new ViewGroup.LayoutParams(px, px));
        layout.AddView(ValueLabel, new ViewGroup.LayoutParams(px, px));
    }
}
