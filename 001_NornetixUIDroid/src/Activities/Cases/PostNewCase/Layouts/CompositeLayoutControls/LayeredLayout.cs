using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.LayoutParameters;
using Nornetix.UI.Droid.Activities.Cases.PostNewCase.Utils;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.Layouts.CompositeLayoutControls;

/// <summary>
/// Views stacked over each other, each filling the layout; later layers draw over earlier ones.
/// </summary>
public class LayeredLayout : RelativeLayout
{
    private View main;
    private View additional;
    private bool sizeOfContent;

    public LayeredLayout() : this(CurrentContext.Instance)
    {
    }

    public LayeredLayout(Context context) : base(context.SelfOrCurrent())
    {
    }

    /// <summary>
    /// Replaces every layer with the given ones. With SizeOfContent the first layer takes its own
    /// height and the others cover it.
    /// </summary>
    public IEnumerable<View> Layers
    {
        set
        {
            RemoveAllViews();
            View first = null;
            foreach (var layer in value)
            {
                if (!sizeOfContent)
                    layer.AddInto(this, x => x.WidthOfParent().HeightOfParent());
                else if (first == null)
                    (first = layer).AddInto(this, x => x.WidthOfParent().HeightOfSelf());
                else
                    layer.AddInto(this, x => x.WidthOfParent().IgnoreHeight().TopToTopOf(first).BottomToBottomOf(first));
            }
        }
    }

    /// <summary>
    /// When true, the layout is as tall as its bottom layer (Main) instead of filling its parent.
    /// </summary>
    public bool SizeOfContent
    {
        get => sizeOfContent;
        set
        {
            sizeOfContent = value;
            Layers = Present();
        }
    }

    /// <summary>
    /// The bottom layer.
    /// </summary>
    public View Main
    {
        get => main;
        set
        {
            main = value;
            Layers = Present();
        }
    }

    /// <summary>
    /// The layer over Main.
    /// </summary>
    public View Additional
    {
        get => additional;
        set
        {
            additional = value;
            Layers = Present();
        }
    }

    private IEnumerable<View> Present()
    {
        if (main != null) yield return main;
        if (additional != null) yield return additional;
    }
}
